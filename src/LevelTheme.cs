using UnityEngine;

public class LevelTheme : MonoBehaviour
{
    public Material trackMaterial;
    public Color[] colors;

    private int current;

    // The track takes the next colour of the list, and the first again after the last.
    public void NewTheme()
    {
        current = (current + 1) % colors.Length;
        trackMaterial.color = colors[current];
    }
}
