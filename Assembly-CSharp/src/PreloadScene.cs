/*
 * Keeps one scene object alive across scene loads and exposes it through a static reference set in
 * Awake, so Instance is null before that Awake runs and a later instance's Awake replaces it. Four
 * block meshes are swapped together by SetCubeMesh and read back through the getter properties.
 */
using UnityEngine;

/// <summary>
/// Holds the shared controllers and block meshes, reached through the static Instance property.
/// </summary>
public class PreloadScene: MonoBehaviour
{
	static PreloadScene preload;

	public CircleCreater circleCreaterScript;
	public EvenManager evenCtr;
	public BoxSetGet boxSG;
	public RoadControler roadCtr;
	public EnemyControl enemyCtr;
	public OnLand onland;
	public GemControl gemCtr;

	public Mesh cubeMesh01;
	public Mesh cubeMesh02;

	public Mesh cubeMesh1;
	public Mesh cubeMesh2;

	

	void Awake()
	{
		
		preload = this;
		// Without this the shared controllers would be destroyed when the first scene unloads.
		DontDestroyOnLoad(gameObject); 
	}
	// Use this for initialization
	void Start () 
	{
	}
	public static PreloadScene Instance{
		get {return preload;}
	
	}

	public void SetCubeMesh(Mesh newCubeMesh01,Mesh newCubeMesh02,Mesh newCubeMesh1,Mesh newCubeMesh2){
		cubeMesh01 = newCubeMesh01;
		cubeMesh02 = newCubeMesh02;
		cubeMesh1 = newCubeMesh1;
		cubeMesh2 = newCubeMesh2;
		}

	public Mesh GetCubeMesh01{
		get {return cubeMesh01;}
	}

	public Mesh GetCubeMesh02{
		get {return cubeMesh02;}
	}

	public Mesh GetCubeMesh1{
		get {return cubeMesh1;}
	}

	public Mesh GetCubeMesh2{
		get {return cubeMesh2;}
	}

}
