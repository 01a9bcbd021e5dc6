/*
 * Fills this object's collider bounds with randomly turned, randomly sized grass prefab instances
 * on a jittered grid, parented under grassParent, also in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
class GrassGrower : MonoBehaviour
{
    public GameObject grassPrefab;
    public GameObject grassParent;
    public float scale = 10;
    public float density = 5;
    // Use this for initialization
    void Start()
    {
        // Clears the grass of an earlier run, which the scene keeps, so only one set stands.
        while (grassParent.transform.childCount > 0)
            DestroyImmediate(grassParent.transform.GetChild(0).gameObject);

        Bounds b = GetComponent<Collider>().bounds;
        int grassCount = Mathf.CeilToInt((b.size.x * b.size.z) / density);
        int countX = Mathf.FloorToInt(b.size.x / density);
        int countZ = Mathf.FloorToInt(b.size.z / density);
        // Spacing stretches to fill the bounds exactly: width 52 with density 5 gives 10 columns
        // 5.2 apart; if a side is shorter than density, no grass is placed.
        Vector3 d = new Vector3(b.size.x / countX, 0, b.size.z / countZ);

        for (int x = 0; x < countX; x++)
        {
            for (int z = 0; z < countZ; z++)
            {
                Vector3 r = b.min;
                r.x += x * d.x;
                r.z += z * d.z;
                r.x += Random.Range(-0.2f, 0.2f) * d.x;
                r.z += Random.Range(-0.2f, 0.2f) * d.z;
                Quaternion q = Quaternion.Euler(0, Random.Range(0f, 360f), 0);
                GameObject go = Instantiate(grassPrefab, r, q) as GameObject;
                go.transform.SetParent(grassParent.transform, true);

                // Perlin noise of the position scales each blade to about 0.5 to 2.5 times its
                // size, so neighbours get similar sizes.
                go.transform.localScale *= 0.5f + 2 * Mathf.PerlinNoise(r.x, r.z);
            }
        }
    }
}
