using UnityEngine;

namespace Actions
{
    public class FadeOut : BaseFunc.BaseAction
    {
        private Material target;
        private float speed;
        private Color color;

        public FadeOut(Material mat, float time)
        {
            target = mat;
            color = target.color;
            // The speed is scaled to the starting alpha so it reaches 0 in time. For example,
            // alpha 0.6 over 2 s is 0.3 per second.
            speed = color.a / time;
        }

        public override bool IsDone()
        {
            // Reads the material's alpha, so other writers to its color affect completion.
            return target.color.a == 0;

        }
        public override void Step()
        {
            color.a = Mathf.Max(color.a - Time.deltaTime * speed, 0);
            target.color = color;
        }

        public override BaseFunc.BaseAction Clone()
        {
            return new FadeOut(target, 1f / speed);
        }
    }
}
