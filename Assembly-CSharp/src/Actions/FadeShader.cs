/*
 * Fades a material's "_Alpha" shader float in or out over a duration by counting the remaining
 * time down to zero and mapping it to alpha each step.
 */
using UnityEngine;
using BaseFunc;

namespace Actions
{
    public class FadeShader : BaseFunc.BaseAction
    {
        Material target;
        float duration;
        float elapsed;
        bool fadeIn;
        public FadeShader(Material mat, float duration, bool fadeIn)
        {
            this.duration = duration;
            this.fadeIn = fadeIn;

            target = mat;
            // A fade-out starts part way when alpha is already below one: alpha 0.5 with duration
            // 2 leaves 1 second.
            elapsed = fadeIn ? duration : mat.GetFloat("_Alpha") * duration;
        }
        public override bool IsDone()
        {
            return elapsed == 0;
        }
        public override void Step()
        {
            elapsed -= Time.deltaTime;
            if (elapsed < 0)
            {
                elapsed = 0;
            }
            float a = fadeIn ? (duration - elapsed) / duration : elapsed / duration;
            target.SetFloat("_Alpha", a);
        }
    }
}
