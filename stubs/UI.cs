// Stand-in for Unity's UnityEngine.UI: state only, nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        /// <summary>
        /// Starts as (0,0,0,0) here, while Unity's Image starts white.
        /// </summary>
        public Color color { get; set; }
    }
}
