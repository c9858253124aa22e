/*
 * Raises a material's alpha from zero to one over a given time, writing the color back each step;
 * the alpha is zeroed as soon as the action is constructed, not on its first step.
 */
using UnityEngine;
using BaseFunc;

////////////////////////////////
/// - FadeIn 
/////////////////////////////////
namespace Actions
{
    public class FadeIn : BaseAction
    {

        private Material target;
        private float speed;
        private Color color;

        public FadeIn(Material mat, float time)
        {
            target = mat;
            color = target.color;
            color.a = 0;
            target.color = color;
            // A time of 0.5 gives a speed of 2 alpha per second.
            speed = 1f / time;
        }

        public override bool IsDone()
        {
            return color.a == 1;

        }
        public override void Step()
        {
            color.a = Mathf.Min(color.a + Time.deltaTime * speed, 1);
            target.color = color;
        }

        public override BaseAction Clone()
        {
            return new FadeIn(target, 1f / speed);
        }
    }
}
