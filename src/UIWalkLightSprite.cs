/*
 * UIWalkLightSprite is an NGUI sprite that sweeps a light across itself. Awake swaps in a cloned
 * atlas whose material uses the walk-light shader. OnFill writes the UV bounds of the
 * "Special_WalkLight" sprite into the vertex colors and measures how wide the light is relative to
 * the sprite. OnUpdate uploads these values once and then drives the sweep's time rate every
 * frame.
 */
using UnityEngine;

public class UIWalkLightSprite : UISprite
{
	private const string WalkLightShaderName = "Bleach/Walk Light Colored";
	
	public float Duration 
	{
		set 
		{
			if(value <= 0) 
				throw new System.ArgumentException("value <= 0");
			m_duration = value;
			// m_t1 is the time after which the light reaches the sprite edge. With a ratio of 0.25
			// and a duration of 2, m_t1 = 0.75 × 2 = 1.5 seconds.
			m_t1 = (1-m_widthLight2Sprite)*m_duration;
		}
	}
	
	private float m_duration = 2.0f;// 时间内完成走光动画
	private float m_t1;
	private float m_widthLight2Sprite;
	private float m_timer = 0;
	private bool m_initedMat = true;
	private Vector2 m_lightURange;
	
	private Material RendererMat
	{
		get 
		{
			Renderer renderer = GetComponent<Renderer>();
			if(renderer != null) return renderer.sharedMaterial;
			else return null;
		}
	}

	void Awake()
	{
		// The clone is looked up as a child under a name derived from the atlas, and is
		// instantiated only when missing. It is kept inactive under this sprite, and its material
		// is copied and re-shaded only if it does not already use the walk-light shader.
		if(atlas.spriteMaterial.shader.name != WalkLightShaderName) 
		{
			string atlasName = string.Format("[WalkLightTempAtlas_{0}]", atlas.name);
			Transform atlasTemp = transform.Find(atlasName);
			if(atlasTemp == null)
			{
				atlasTemp = Instantiate(atlas.gameObject).transform;
			}
			
			atlasTemp.gameObject.SetActiveRecursively(false);
			atlasTemp.name = atlasName;
			
			atlasTemp.parent = transform;
			UIAtlas uiAtlas = atlasTemp.GetComponent<UIAtlas>();
			
			if(uiAtlas.spriteMaterial.shader.name != WalkLightShaderName)
			{
				Material mat = Instantiate(atlas.spriteMaterial);
				mat.shader = Shader.Find(WalkLightShaderName);
				
				uiAtlas.spriteMaterial = mat;
			}
			atlas = uiAtlas;
		}
	}
	
	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		base.OnFill (verts, uvs, cols);
		
		UISpriteData sd = atlas.GetSprite("Special_WalkLight");
		Rect l = new Rect(sd.x, sd.y, sd.width, sd.height);
		l = NGUIMath.ConvertToTexCoords(l, mainTexture.width, mainTexture.height);
		
		// The tint colors are replaced by the four UV corners of the light sprite, with blue set
		// to 0. The shader reads these instead of a color.
		cols.Clear();
		cols.Add(new Color(l.xMin, l.yMin, 0));
		cols.Add(new Color(l.xMin, l.yMax, 0));
		cols.Add(new Color(l.xMax, l.yMax, 0));
		cols.Add(new Color(l.xMax, l.yMin, 0));
		
		// Clearing this flag makes the next OnUpdate upload the new width ratio and U range once.
		m_initedMat = false;
		
		m_lightURange = new Vector2(l.xMin, l.xMax);
		
		Rect r = new Rect(mSprite.x, mSprite.y, mSprite.width, mSprite.height);
		r = NGUIMath.ConvertToTexCoords(r, mainTexture.width, mainTexture.height);
		
		// This compares aspect ratios in texture space. A light 0.1 by 0.2 on a sprite 0.4 by 0.2
		// gives 0.1 × 0.2 / (0.2 × 0.4) = 0.25.
		m_widthLight2Sprite = l.width * r.height / (l.height * r.width);
		
		m_t1 = (1-m_widthLight2Sprite)*m_duration;
	}
	
	protected override void OnUpdate()
	{
		base.OnUpdate();
		
		if(RendererMat != null)
		{
			if(!m_initedMat) {
				m_initedMat = true;
				
				RendererMat.SetFloat("_LightWidthToMain", m_widthLight2Sprite);
				RendererMat.SetVector("_LightURange", m_lightURange);
			}
			
			// _TimeRate runs from 0 up to about 1, and the timer wraps to 0 once it passes
			// m_duration. _ReachBoundary is 1 after m_t1 and -1 before it.
			RendererMat.SetFloat("_TimeRate", m_timer/ m_duration);
			
			m_timer += Time.deltaTime;
			if(m_timer > m_duration) 
			{
				m_timer = 0;
			}
			else if(m_timer > m_t1) 
			{
				RendererMat.SetFloat("_ReachBoundary", 1.0f);
			}
			else 
			{
				RendererMat.SetFloat("_ReachBoundary", -1.0f);
			}
		}
	}
	
}
