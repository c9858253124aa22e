/*
 * Moves a transform in a straight line at constant velocity over a given time, then snaps the
 * moving axes exactly onto the destination.
 */
using UnityEngine;
using BaseFunc;

////////////////////////////////
/// - MoveTo
/////////////////////////////////
namespace Actions{
	public class MoveTo : ActionSmooth{
		private Vector3 speed;
		private Vector3 acc;
		private Vector3 toPosition;

		private float elapsed;
		public MoveTo(Transform origin, Vector3 toPosition, float time){
			this.target = origin;
			this.toPosition = toPosition;
			elapsed = time;

			if (time > 0) {
				// Velocity is displacement over time: from (0,0,0) to (4,0,0) in 2 seconds gives
				// (2,0,0); with zero time it is the whole displacement.
				speed = (toPosition - origin.position).normalized * Vector3.Distance (origin.position, toPosition) / time;
			} else {
				speed = (toPosition - origin.position).normalized * Vector3.Distance (origin.position, toPosition);
			}
		}

		public override bool IsDone ()
		{
			return elapsed <= 0;
		}
		public override void Step ()
		{
			elapsed -= Time.deltaTime;
			if (elapsed > 0) {
				target.position += speed * Time.deltaTime;
			} else {
				Vector3 pos = target.position;
				// Axes with zero velocity keep their current value, so other movement on those
				// axes is left alone.
				pos.x = speed.x == 0 ? target.position.x : toPosition.x;
				pos.y = speed.y == 0 ? target.position.y : toPosition.y;
				pos.z = speed.z == 0 ? target.position.z : toPosition.z;
				target.position = pos;
			}
		}
	}

}
