/*
 * Lowers a material's alpha from its current value to zero over a given time, writing the color
 * each step until the material itself reports zero.
 */
using UnityEngine;

namespace Actions
{
    public class FadeOut : BaseFunc.BaseAction
    {
        private Material target;
        private float speed;
        private Color color;
        private float alpha;

        public FadeOut(Material mat, float time)
        {
            target = mat;
            color = target.color;
            alpha = color.a;
            // Speed scales with the starting alpha so the fade always lasts the given time: alpha
            // 0.8 over 2 seconds drops 0.4 per second.
            speed = color.a / time;
        }

        public override bool IsDone()
        {
            return target.color.a == 0;

        }
        public override void Step()
        {
            color.a = Mathf.Max(color.a - Time.deltaTime * speed, 0);
            target.color = color;
        }

        /// <summary>
        /// The clone starts again from this fade's starting alpha and takes the same time.
        /// </summary>
        public override BaseFunc.BaseAction Clone()
        {
            color.a = alpha;
            target.color = color;
            return new FadeOut(target, alpha / speed);
        }
    }
}
