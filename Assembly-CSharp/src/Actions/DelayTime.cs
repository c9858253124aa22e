/*
 * Counts a fixed number of seconds down by frame time and reports done once the count reaches zero
 * or below, waiting without touching any object.
 */
using UnityEngine;
using BaseFunc;

////////////////////////////////
/// - Delay time
/////////////////////////////////
namespace Actions{
	public class DelayTime : BaseAction{

		private float originTime;
		private float time;
		public DelayTime(float time){
			this.time = time;
			this.originTime = time;
		}
		
		public override bool IsDone ()
		{
			return time <= 0;
		}
		public override void Step ()
		{
			time -= Time.deltaTime;
		}
		public override BaseAction Clone(){
			return new DelayTime(originTime);
		}
	}
}
