/*
 * Eases a transform toward a point by lerping from its current position with a fraction that grows
 * linearly to one over the given time, so motion slows near the target and lands exactly on the
 * final step.
 */
using UnityEngine;
using BaseFunc;

////////////////////////////////
/// - MoveToPhysic
/////////////////////////////////
namespace Actions{
	public class MoveToPhysic : ActionSmooth{
		Vector3 toPosition;
		Vector3 distance;
		float speed;
		float percent;
		public MoveToPhysic(Transform origin,Vector3 toPosition, float time){
			this.target = origin;
			this.toPosition = toPosition;
			this.percent = 0;
			this.distance = toPosition - origin.position;
			this.speed = 1f / time;
		}

		public override bool IsDone ()
		{
			return percent >= 1;
		}

		public override void Step ()
		{
			percent = Mathf.Min (percent + speed * Time.deltaTime, 1);
			// Axes that start with no distance follow the transform's current value.
			if (distance.x == 0)
				this.toPosition.x = target.position.x;
			if (distance.y == 0)
				this.toPosition.y = target.position.y;
			if (distance.z == 0)
				this.toPosition.z = target.position.z;
			target.position = Vector3.Lerp (target.position, toPosition, percent);
		}
	}

}
