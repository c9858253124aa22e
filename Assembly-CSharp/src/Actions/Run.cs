using System.Collections;
using UnityEngine;
using BaseFunc;

////////////////////////////////
/// -Tiến trình thực thi của animation actioon
/////////////////////////////////
namespace Actions
{
    //thực thi 
    public class Run
    {
        /// <summary>
        /// THự thi một action bất kì
        /// </summary>
        public static IEnumerator RunAction(BaseAction act)
        {
            // Steps once per frame. An action already done when passed is never stepped.
            while (!act.IsDone())
            {
                act.Step();
                yield return 0;
            }
        }

        /// <summary>
        /// 2 animation chạy lần lượt
        /// </summary>
        public static IEnumerator Sequence(BaseAction act1, BaseAction act2)
        {
            while (!act1.IsDone())
            {
                act1.Step();

                // The second action gets its first step in the frame the first one finishes,
                // followed by an extra frame's wait.
                if (act1.IsDone())
                {
                    act2.Step();
                    yield return 0;
                }
                yield return 0;
            }
            while (!act2.IsDone())
            {
                act2.Step();

                yield return 0;
            }

            yield return 0;
        }

        /// <summary>
        /// Thực thi nhiểu animaction lần lượt
        /// </summary>
        public static IEnumerator Sequence(params BaseAction[] acList)
        {
            // Runs the actions in order. When one finishes, the next one's first step runs in that
            // same frame, so no idle frame separates them.
            int i = 0;
            while (i < acList.Length)
            {
                BaseAction act = acList[i];
                while (!act.IsDone())
                {
                    act.Step();
                    if (act.IsDone() && i + 1 < acList.Length)// tránh idex out of rang
                    {
                        act = acList[++i];
                        act.Step();
                    }
                    yield return 0;
                }
                i++;
            }
            yield return 0;
        }

        /// <summary>
        /// 2 ANIM Chạy Cùng lúc
        /// </summary>
        public static IEnumerator Mix(BaseAction act1, BaseAction act2)
        {
            // Runs until both are done. The finished one keeps receiving Step calls, so every
            // action must tolerate Step after it is done.
            while (!act1.IsDone() || !act2.IsDone())
            {
                act1.Step();
                act2.Step();
                yield return 0;
            }
        }

        /// <summary>
        /// Repeat animation
        /// </summary>
        /// <param name="num">Number repeat</param>
        /// <param name="acList">Action Repeat</param>
        public static IEnumerator Repeat(int num, params BaseAction[] acList)
        {
            // Works on the caller's array itself, so the clones replace the caller's actions. A
            // num of zero or less runs nothing.
            BaseAction[] acQue = acList;
            while (num > 0)
            {
                int i = 0;
                while (i < acQue.Length)
                {
                    BaseAction act = acQue[i];
                    while (!act.IsDone())
                    {

                        act.Step();
                        if (act.IsDone() && i + 1 < acQue.Length)
                        {
                            act = acQue[++i];
                            act.Step();
                        }
                        yield return 0;
                    }
                    i++;
                }
                num--;
                // Each pass but the last ends by cloning every action so the next pass starts
                // fresh; a fade's clone resets its alpha, so none follows the last pass. Every
                // action here needs its own Clone override, because the base Clone never reports
                // done.
                for (int j = 0; num > 0 && j < acQue.Length; j++)
                {
                    acQue[j] = acQue[j].Clone();
                }

                yield return 0;
            }
        }

        public static IEnumerator RepeatForever(params BaseAction[] acList)
        {
            BaseAction[] acQue = acList;
            // Never ends. Stop it through the coroutine that runs it.
            while (true)
            {
                int i = 0;
                while (i < acQue.Length)
                {
                    BaseAction act = acQue[i];
                    while (!act.IsDone())
                    {

                        act.Step();
                        if (act.IsDone() && i + 1 < acQue.Length)
                        {
                            act = acQue[++i];
                            act.Step();
                        }
                        yield return 0;
                    }
                    i++;
                }
                for (int j = 0; j < acQue.Length; j++)
                {
                    acQue[j] = acQue[j].Clone();
                }

                yield return 0;
            }
        }

        /// <summary>
        /// Don vat di chuyen tu vi tri first den vi tri last trong thoi gian time
        /// </summary>
        /// <param name="origin">Doi tuong can di chuyen</param>
        /// <param name="toPosition">Vi tri dich</param>
        /// <param name="time">Thời gian</param>
        public static IEnumerator MoveTo(Transform origin, Vector3 toPosition, float time)
        {
            float percent = 0;
            // A zero time gives infinite speed, so the first step lands on the target.
            float speed = 1f / time;

            while (percent < 1)
            {
                percent += speed * Time.deltaTime;
                // Lerps from the current position with a growing factor, so the motion eases out.
                // Lerp clamps at 1, so the final frame sits exactly on the target.
                origin.position = Vector3.Lerp(origin.position, toPosition, percent);
                yield return 0;
            }
        }

        /// <summary>
        /// Rotation
        /// </summary>
        public static IEnumerator RotateTo(Transform origin, Vector3 fromAngle, Vector3 toAngle, float time)
        {
            float percent = 0;
            float speed = 1f / time;
            Vector3 currentAngle = fromAngle;
            while (percent < 1)
            {
                percent += speed * Time.deltaTime;
                // Eases like MoveTo. Euler angles lerp per component with no wraparound, so 350 to
                // 10 passes through 180.
                currentAngle = Vector3.Lerp(currentAngle, toAngle, percent);
                origin.localEulerAngles = currentAngle;

                yield return 0;
            }
        }

        public static IEnumerator RotateAround(Transform origin, Vector3 point, Vector3 axis, float angle, float duration)
        {
            float elapsed = 0;
            float angleAcc = 0;
            while (elapsed <= duration)
            {

                // Each frame's slice is capped so the total never overshoots angle. The sign test
                // handles negative angles. For example, 90° over 1 s with 0.5 s frames turns 45°
                // per frame.
                float da = angle > 0 ? Mathf.Min(angle - angleAcc, Time.deltaTime / duration * angle) : Mathf.Max(angle - angleAcc, Time.deltaTime / duration * angle);
                origin.RotateAround(point, axis, da);
                angleAcc += da;
                elapsed += Time.deltaTime;
                yield return 0;
            }
        }

    }
}
