using UnityEngine;

/// <summary>
/// Places chicksToSpawn chicks at distinct random child spawn points.
/// </summary>
public class SpawnChicks : MonoBehaviour
{
    public GameObject chickPrefab;
    public int chicksToSpawn = 8;

    // Start is called before the first frame update
    void Start()
    {
        // GetComponentsInChildren includes this object's own Transform, which the loop skips.
        Transform[] spawnPoints = this.transform.GetComponentsInChildren<Transform>();
        int[] chickPositions = new int[spawnPoints.Length];

        // No more chicks than child spawn points, so the loop below can end.
        if(chicksToSpawn > spawnPoints.Length - 1)
        {
            chicksToSpawn = spawnPoints.Length - 1;
        }
        while(chicksToSpawn > 0)
        {
            int randomSpawn = Random.Range(0, spawnPoints.Length);
            if(chickPositions[randomSpawn] == 0 && spawnPoints[randomSpawn] != this.transform)
            {
                Instantiate(chickPrefab, spawnPoints[randomSpawn].position, Quaternion.identity);
                // Marks the point as used so no two chicks share a position.
                chickPositions[randomSpawn] = 1;
                chicksToSpawn -= 1;
            }
        }
    }
}
