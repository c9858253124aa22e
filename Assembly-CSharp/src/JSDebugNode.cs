[System.Serializable]
public partial class JSDebugNode : UnityEngine.MonoBehaviour {
	/// <summary>
	/// Script text that Main runs; Unity serializes this public field, so edits made in the
	/// inspector persist.
	/// </summary>
	public string code;
	public JSDebugNode () {
		this.code = "// Type your JS code here\n// Predefined variables:\n//    _S: this component\n//    _GO: this game object\n\nprint('Hello world');\n\n";
	}
	public virtual void Eval (string str) {
		UnityEngine.GameObject _GO = this.gameObject;
		JSDebugNode _S = this;
		UnityEngine.Transform tr = this.transform;
		// A new Jint engine is built on every call, so no script variables carry over between
		// runs; print forwards to Debug.Log.
		new Jint.Engine ().SetValue ("_GO", _GO).SetValue ("_S", _S).SetValue ("tr", tr)
			.SetValue ("print", new System.Action<object> (UnityEngine.Debug.Log)).Execute (str);
	}
	public virtual void Main () {
		this.Eval (this.code);
	}
}
