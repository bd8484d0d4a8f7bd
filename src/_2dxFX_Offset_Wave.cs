using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("2DxFX/Standard/Offset_Wave")]
[System.Serializable]
public class _2dxFX_Offset_Wave : MonoBehaviour 
{
	[HideInInspector]
	public bool ActiveChange = true;
	
	string shader = "2DxFX/Standard/Offset_Wave";
	
	#if UNITY_EDITOR
	[HideInInspector]
	public Material ForceMaterial;
	#else
	public Material ForceMaterial;
	#endif
	
	#if UNITY_EDITOR
	[HideInInspector]
	[Range(0f, 1f)]
	public float _Alpha=1f;
	#else
	[Range(0f, 1f)]
	public float _Alpha=1f;
	#endif

	#if UNITY_EDITOR
	[HideInInspector]
	[Range(-1f, 1f)]
	public float _OffsetX=0.0f;
	#else
	[Range(-1f, 1f)]
	public float _OffsetX=0.0f;
	#endif
	
	#if UNITY_EDITOR
	[HideInInspector]
	[Range(-1f, 1f)]
	public float _OffsetY=0.0f;
	#else
	[Range(-1f, 1f)]
	public float _OffsetY=0.0f;
	#endif

	#if UNITY_EDITOR
	[HideInInspector]
	public bool _AutoScrollX=false;
	#else
	public bool _AutoScrollX=false;
	#endif
	
	#if UNITY_EDITOR
	[HideInInspector]
	[Range(-100f, 100f)]
	public float _AutoScrollSpeedX=0.0f;
	#else
	[Range(-100f, 100f)]
	public float _AutoScrollSpeedX=0.0f;
	#endif

	#if UNITY_EDITOR
	[HideInInspector]
	public bool _AutoScrollY=false;
	#else
	public bool _AutoScrollY=false;
	#endif
	
	#if UNITY_EDITOR
	[HideInInspector]
	[Range(-100f, 100f)]
	public float _AutoScrollSpeedY=0.0f;
	#else
	[Range(-100f, 100f)]
	public float _AutoScrollSpeedY=0.0f;
	#endif

	#if UNITY_EDITOR
	[HideInInspector]
	private float _AutoScrollCountX=0.0f;
	#else
	private float _AutoScrollCountX=0.0f;
	#endif
	
	#if UNITY_EDITOR
	[HideInInspector]
	private float _AutoScrollCountY=0.0f;
	#else
	private float _AutoScrollCountY=0.0f;
	#endif

	#if UNITY_EDITOR
	[HideInInspector]
	[Range(0.001f, 8f)]
	public float _ZoomX=1f;
	#else
	[Range(0.001f, 8f)]
	public float _ZoomX=1f;
	#endif

	#if UNITY_EDITOR
	[HideInInspector]
	[Range(0.001f, 8f)]
	public float _ZoomY=1f;
	#else
	[Range(0.001f, 8f)]
	public float _ZoomY=1f;
	#endif

	#if UNITY_EDITOR
	[HideInInspector]
	[Range(0.001f, 64f)]
	public float _ZoomXY=1f;
	#else
	[Range(0.001f, 64f)]
	public float _ZoomXY=1f;
	#endif

	#if UNITY_EDITOR
	[HideInInspector]
	public int ShaderChange = 0;
	#else
	public int ShaderChange = 0;
	#endif
	
	private Material tempMaterial;
	
	private Material defaultMaterial;
	
	private UnityEngine.UI.Image CanvasImage;

	void Awake()
	{

		if(gameObject.GetComponent<UnityEngine.UI.Image>()!=null)
		{	

			CanvasImage =  gameObject.GetComponent<UnityEngine.UI.Image>();

		}

	}
	

	void  Start()
	{

		ShaderChange = 0;

	}
	

	public void CallUpdate()
	{

		Update();

	}
	

	void Update () 
	{
		
		if(gameObject.GetComponent<UnityEngine.UI.Image>()!=null && CanvasImage == null)
		{	

			CanvasImage =  gameObject.GetComponent<UnityEngine.UI.Image>();

		}
		
		if(ShaderChange == 0 && ForceMaterial != null)
		{
			ShaderChange = 1;			
			if(tempMaterial != null)
			{
				DestroyImmediate(tempMaterial);
			}
			
			if(gameObject.GetComponent<SpriteRenderer>() != null)
			{
				GetComponent<Renderer>().sharedMaterial = ForceMaterial;
			}
			else if(gameObject.GetComponent<UnityEngine.UI.Image>() != null)
			{
				CanvasImage.material = ForceMaterial;
			}
			ForceMaterial.hideFlags = HideFlags.None;
			ForceMaterial.shader = Shader.Find(shader);			
		}
		

		if(ForceMaterial == null && ShaderChange == 1)
		{
			if(tempMaterial != null)
			{
				DestroyImmediate(tempMaterial);
			}
			tempMaterial = new Material(Shader.Find(shader));
			tempMaterial.hideFlags = HideFlags.None;

			if(gameObject.GetComponent<SpriteRenderer>() != null)
			{
				GetComponent<Renderer>().sharedMaterial = tempMaterial;
			}
			else if(gameObject.GetComponent<UnityEngine.UI.Image>() != null)
			{
				CanvasImage.material = tempMaterial;
			}
			ShaderChange = 0;
		}
		if(ActiveChange == true)
		{

			if(gameObject.GetComponent<SpriteRenderer>() != null)
			{
				GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha",1.0f - _Alpha);
				
				if(_AutoScrollX==false)
				{

					GetComponent<Renderer>().sharedMaterial.SetFloat("_OffsetX",1.0f + _OffsetX);

				}
				else
				{
					
					_AutoScrollCountX = _AutoScrollCountX + _AutoScrollSpeedX * 0.01f * Time.deltaTime;			
					if(_AutoScrollCountX  < 0.0f)
					{
						_AutoScrollCountX = 1f;			
					}		
					
					GetComponent<Renderer>().sharedMaterial.SetFloat("_OffsetX",1.0f + _AutoScrollCountX);
					
				}
				
				if(_AutoScrollY==false)
				{

					GetComponent<Renderer>().sharedMaterial.SetFloat("_OffsetY",1.0f + _OffsetY);

				}
				else
				{
					
					_AutoScrollCountY = _AutoScrollCountY + _AutoScrollSpeedY * 0.01f * Time.deltaTime;			
					if(_AutoScrollCountY  < 0.0f)
					{
						_AutoScrollCountY = 1f;			
					}		
					
					GetComponent<Renderer>().sharedMaterial.SetFloat("_OffsetY",1.0f + _AutoScrollCountY);
					
				}
				
				GetComponent<Renderer>().sharedMaterial.SetFloat("_ZoomX",_ZoomX*_ZoomXY);
				GetComponent<Renderer>().sharedMaterial.SetFloat("_ZoomY",_ZoomY*_ZoomXY);
			}
			else if(gameObject.GetComponent<UnityEngine.UI.Image>() != null)
			{
				CanvasImage.material.SetFloat("_Alpha",1.0f - _Alpha);
				
				if(_AutoScrollX==false)
				{

					CanvasImage.material.SetFloat("_OffsetX",1.0f + _OffsetX);

				}
				else
				{
					
					_AutoScrollCountX = _AutoScrollCountX + _AutoScrollSpeedX * 0.01f * Time.deltaTime;			
					if(_AutoScrollCountX  < 0.0f)
					{
						_AutoScrollCountX = 1f;			
					}		
					
					CanvasImage.material.SetFloat("_OffsetX",1.0f + _AutoScrollCountX);
					
				}
				
				if(_AutoScrollY==false)
				{

					CanvasImage.material.SetFloat("_OffsetY",1.0f + _OffsetY);

				}
				else
				{
					
					_AutoScrollCountY = _AutoScrollCountY + _AutoScrollSpeedY * 0.01f * Time.deltaTime;			
					if(_AutoScrollCountY  < 0.0f)
					{
						_AutoScrollCountY = 1f;			
					}		
					
					CanvasImage.material.SetFloat("_OffsetY",1.0f + _AutoScrollCountY);
					
				}
				
				CanvasImage.material.SetFloat("_ZoomX",_ZoomX*_ZoomXY);
				CanvasImage.material.SetFloat("_ZoomY",_ZoomY*_ZoomXY);

			}

		}
	}
	

	void OnDestroy()
	{

		if(gameObject.GetComponent<UnityEngine.UI.Image>()!=null && CanvasImage == null)
		{

			CanvasImage =  gameObject.GetComponent<UnityEngine.UI.Image>();

		}

		if(Application.isPlaying==false && Application.isEditor == true)
		{
			if(tempMaterial != null)
			{
				DestroyImmediate(tempMaterial);
			}			
			if(gameObject.activeSelf == true && defaultMaterial!=null)
			{

				if(gameObject.GetComponent<SpriteRenderer>() != null)
				{

					GetComponent<Renderer>().sharedMaterial = defaultMaterial;
					GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;

				}
				else if(gameObject.GetComponent<UnityEngine.UI.Image>() != null)
				{
					CanvasImage.material = defaultMaterial;
					CanvasImage.material.hideFlags = HideFlags.None;
				}

			}	
		}
	}

	void OnDisable()
	{

        if(gameObject.GetComponent<UnityEngine.UI.Image>()!=null && CanvasImage == null)
		{

			CanvasImage =  gameObject.GetComponent<UnityEngine.UI.Image>();

		}
		if(gameObject.activeSelf == true && defaultMaterial!=null)
		{
			if(gameObject.GetComponent<SpriteRenderer>() != null)
			{					
				
				GetComponent<Renderer>().sharedMaterial = defaultMaterial;
				GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
				
			}
			else if(gameObject.GetComponent<UnityEngine.UI.Image>() != null)
			{
				
				CanvasImage.material = defaultMaterial;
				CanvasImage.material.hideFlags = HideFlags.None;
				
			}
			
		}	
	}
	

	void OnEnable()
	{

		if(gameObject.GetComponent<UnityEngine.UI.Image>()!=null && CanvasImage == null)
		{

			CanvasImage =  gameObject.GetComponent<UnityEngine.UI.Image>();

		}
		
		if(defaultMaterial == null)
		{
			defaultMaterial = new Material(Shader.Find("Sprites/Default"));		
		}
		
		if(ForceMaterial == null)
		{
			
			ActiveChange = true;
			
			if(tempMaterial != null)
			{
				DestroyImmediate(tempMaterial);
			}
			tempMaterial = new Material(Shader.Find(shader));
			tempMaterial.hideFlags = HideFlags.None;
			
			if(gameObject.GetComponent<SpriteRenderer>() != null)
			{							
				GetComponent<Renderer>().sharedMaterial = tempMaterial;				
				
			}
			else if(gameObject.GetComponent<UnityEngine.UI.Image>() != null)
			{
				
				CanvasImage.material = tempMaterial;

			}
			
		}
		else
		{
			
			ForceMaterial.shader = Shader.Find(shader);
			
			ForceMaterial.hideFlags = HideFlags.None;
			
			if(gameObject.GetComponent<SpriteRenderer>() != null)
			{							
				GetComponent<Renderer>().sharedMaterial = ForceMaterial;
				
			}
			else if(gameObject.GetComponent<UnityEngine.UI.Image>() != null)
			{
				
				CanvasImage.material = ForceMaterial;

			}
			
		}

	}
	
}
