/*
 * Spawns NumberOfNPC yellow "@" labels at the world origin when the scene starts, for comparing
 * text renderers. SpawnType 0 creates TextMeshPro components; any other value creates legacy
 * TextMesh components that use TheFont.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TMPro.Examples
{
    public class Benchmark03 : UnityEngine.MonoBehaviour
    {
        public int SpawnType = 0;
        public int NumberOfNPC = 12;
        public UnityEngine.Font TheFont;

        void Awake()
        {
        }


        // Use this for initialization
        void Start()
        {
            // With the default of 12, twelve objects are placed on the same point, so they overlap
            // exactly.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new UnityEngine.Vector3(0, 0, 0);

                    TextMeshPro textMeshPro = go.AddComponent<TextMeshPro>();
                    textMeshPro.alignment = TextAlignmentOptions.Center;
                    textMeshPro.fontSize = 96;
                    textMeshPro.text = "@";
                    textMeshPro.color = new UnityEngine.Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new UnityEngine.Vector3(0, 0, 0);

                    UnityEngine.TextMesh textMesh = go.AddComponent<UnityEngine.TextMesh>();
                    // This path needs TheFont assigned in the Inspector; its material goes on the
                    // renderer so the glyphs draw from that font's texture.
                    textMesh.GetComponent<UnityEngine.Renderer>().sharedMaterial = TheFont.material;
                    textMesh.font = TheFont;
                    textMesh.anchor = TextAnchor.MiddleCenter;
                    textMesh.fontSize = 96;
                    textMesh.color = new UnityEngine.Color32(255, 255, 0, 255);
                    textMesh.text = "@";
                }
            }
        }
    }
}
