using UnityEngine;
using TMPro;

/// <summary>
/// Shows the delivered count against totalChicks, a separate inspector value that is not
/// Objectives.goal.
/// </summary>
public class ScoreOutput : MonoBehaviour
{
    private Objectives objectives;
    private TextMeshProUGUI textMesh;
    public int totalChicks;

    // Start is called before the first frame update
    void Start()
    {
        // Uses the first object tagged "Player"; this throws if none exists.
        GameObject player = GameObject.FindGameObjectsWithTag("Player")[0];
        objectives = player.GetComponent<Objectives>();
        textMesh = GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        textMesh.text = objectives.chicksDelivered + " / " + totalChicks;
    }
}
