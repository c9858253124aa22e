/*
 * Defines the action contract: a runner calls Step each frame until IsDone is true, and Clone
 * yields a fresh copy for repeats.
 */
using UnityEngine;

////////////////////////////////
/// - Tạo một base class cho mọi action
/////////////////////////////////
namespace BaseFunc{
	public delegate void FuncDelegate();
	public class BaseAction {
		public virtual bool IsDone(){
			return false;
		}

		public virtual void Step(){

		}
		public virtual BaseAction Clone(){
			return new BaseAction();
		}
	}

	public class ActionSmooth : BaseAction{
		protected Transform target;
	}
}
