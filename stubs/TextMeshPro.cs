// Stand-in for TextMeshPro (TMPro): state only, nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Behaviour
    {
        public string text { get; set; }
    }
}
