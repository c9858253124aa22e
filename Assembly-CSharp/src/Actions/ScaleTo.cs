/*
 * Scales a transform linearly from its scale at construction to a given scale over a time,
 * computing each step from elapsed time rather than accumulating.
 */
using UnityEngine;
using BaseFunc;

/////////////////////////////////////////
/// - ScaleTo 
/// - Scale một UI từ scale nguyên mẫu -> to scall(truyền vào) trong một thoi gian 
/////////////////////////////////////////
namespace Actions
{
    public class ScaleTo : BaseFunc.BaseAction
    {
        Transform target;
        Vector3 scaleOrigin;
        Vector3 speed;
        float time;
        float elapsed;

        public ScaleTo(Transform transform, Vector3 scale, float time)
        {
            this.target = transform;
            this.scaleOrigin = target.localScale;

            this.time = time;
            elapsed = 0;

            speed = (scale - target.localScale) / time;
        }

        public override bool IsDone()
        {
            return elapsed >= time;
        }

        public override void Step()
        {
            // Clamping elapsed to the time makes the last step land exactly on the target scale,
            // origin plus speed times time.
            elapsed = Mathf.Min(elapsed + Time.deltaTime, time);
            target.localScale = scaleOrigin + speed * elapsed;
        }
    }
}
