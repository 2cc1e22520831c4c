using UnityEngine;

/// <summary>
/// Scene singleton holding the level's material; each game start gives it a random colour.
/// </summary>
public class RandomMaterialGenerator : MonoBehaviour
{
    public static RandomMaterialGenerator instance;

    public Material material;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }

    public void GenerateColor()
    {
        material.color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
    }
}
