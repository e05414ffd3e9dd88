/*
 * Lays out a level as children of this object and clears it again, placing each piece by lane on x
 * and distance on z. ResetLevel destroys those children and the props the player carries, then
 * stops the player and puts it back at the origin. GenerateLevel spawns three stages, each with a
 * bonus, sixteen props and a counter. Both rely on the Player found in Awake.
 */
using UnityEngine;

public class LevelGenerator : MonoBehaviour
{
    [SerializeField] private GameObject propPrefab;
    [SerializeField] private GameObject bonusPrefab;
    [SerializeField] private GameObject counterPrefab;
    public float stageLength = 60f;

    // Each stage has four runs of four props: centre, right, centre, left.
    private readonly int[] runLanes = { 0, 1, 0, -1 };
    private Player player;

    void Awake()
    {
        player = FindObjectOfType<Player>();
    }

    public void ResetLevel()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform prop in player.props)
        {
            Destroy(prop.gameObject);
        }
        player.props.Clear();
        player.isMoving = false;
        player.transform.localPosition = Vector3.zero;
        player.transform.localScale = Vector3.one;
    }

    public void GenerateLevel()
    {
        for (int stage = 0; stage < 3; stage++)
        {
            float start = stage * stageLength;
            Spawn(bonusPrefab, 0, start + 5);
            for (int run = 0; run < runLanes.Length; run++)
            {
                for (int i = 0; i < 4; i++)
                {
                    // Stage 0, run 1, prop 3 sits in lane 1, so x = 1 × laneWidth = 2, and z = 0 +
                    // 10 + 10 + 6 = 26. Each stage's props fill z 10 to 46 and its counter stands
                    // at 55. A counter needs 12 of the 16 props, so the player must catch three
                    // full runs.
                    Spawn(propPrefab, runLanes[run], start + 10 + run * 10 + i * 2);
                }
            }
            // The counter stands across all lanes, its gates shut.
            Spawn(counterPrefab, 0, start + stageLength - 5);
        }
    }

    void Spawn(GameObject prefab, int lane, float z)
    {
        Instantiate(prefab, transform).transform.localPosition = new Vector3(lane * player.laneWidth, 0, z);
    }
}
