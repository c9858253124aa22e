/*
 * Fades a UI object's CanvasRenderer alpha in or out over a duration by counting the remaining
 * time down to zero, and by default pushes the same alpha down to every descendant.
 */
using UnityEngine;
using BaseFunc;

////////////////////////////////
/// - FadeUI 
/////////////////////////////////
namespace Actions
{
	public class FadeUI : BaseAction
	{
        Transform transform;
		CanvasRenderer target;
		bool fadeIn;
        bool fadeChild;
        float duration;
        float elapsed;

		public FadeUI (Transform target, float duration, bool fadein = true, bool fadeChild = true)
		{
			this.fadeIn = fadein;
            this.fadeChild = fadeChild;
            this.transform = target;
			this.target = target.GetComponent<CanvasRenderer> ();
            this.duration = duration;
            // Only the root renderer's alpha sets a fade-out's starting point; the children are
            // simply overwritten with that value.
            this.elapsed = fadeIn ? duration : this.target.GetAlpha() * duration;
        }

        public override bool IsDone()
        {
            return elapsed == 0;
        }

        public override void Step()
        {
            elapsed -= Time.deltaTime;
            if (elapsed < 0) { elapsed = 0; }

            float a = fadeIn ? (duration - elapsed) / duration : elapsed / duration;

            target.SetAlpha (a);
            if (fadeChild)
            {
                FadeChild(transform, a);
            }
        }

        /// <summary>
        /// Walks the hierarchy depth first; each descendant is expected to carry a CanvasRenderer.
        /// </summary>
        private void FadeChild(Transform obj, float a)
        {
            for (int i = 0; i < obj.childCount; i++)
            {
                Transform t = obj.GetChild(i);
                t.GetComponent<CanvasRenderer> ().SetAlpha (a);
                FadeChild(t, a);
            }
        }

    }
}
