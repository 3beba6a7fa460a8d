// Stand-in for Unity's Animation Rigging (UnityEngine.Animations.Rigging): weights only, no solving.
namespace UnityEngine.Animations.Rigging
{
    public class Rig : Behaviour
    {
        /// <summary>
        /// Any value is kept here, while Animation Rigging clamps weight to 0..1.
        /// </summary>
        public float weight { get; set; } = 1f;
    }

    public class TwoBoneIKConstraint : Behaviour
    {
        public float weight { get; set; } = 1f;
    }
}
