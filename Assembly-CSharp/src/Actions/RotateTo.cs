/*
 * Turns a transform around a point and axis by a total angle spread evenly over a duration,
 * capping each step by what remains so the total never passes the angle.
 */
using UnityEngine;
using BaseFunc;

////////////////////////////////
/// - RotateTo
/////////////////////////////////
namespace Actions{
	public class RotateTo : ActionSmooth
	{
		float elapsed;
		float angleAcc;
		float deltaAngle;
		float angle;
		float duration;
		Vector3 axis;
		Vector3 point;


		public RotateTo(Transform origin, Vector3 point, Vector3 axis, float angleTo, float duration){
			this.target = origin;
			this.duration = duration;
			this.point = point;
			this.axis = axis;

			angle = angleTo;
		}


		public override bool IsDone ()
		{
			// With angle 90, duration 1 and 0.25-second frames, four steps reach 90 at elapsed 1,
			// and a fifth step of 0 degrees ends it.
			return elapsed > duration;
		}

		public override void Step ()
		{
			if (elapsed <= duration) {
				deltaAngle = angle > 0 ? Mathf.Min (angle - angleAcc, Time.deltaTime / duration * angle) : Mathf.Max (angle - angleAcc, Time.deltaTime / duration * angle);
				target.RotateAround (point, axis, deltaAngle);
				angleAcc += deltaAngle;
				elapsed += Time.deltaTime;
			}
		}

		public override BaseAction Clone ()
		{
			return new RotateTo(target,point, axis,angle,duration);
		}
	}

}
