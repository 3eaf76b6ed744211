// Stand-in for NGUI's widgets (see README): UIRect, UIWidget, UIBasicSprite, UISprite, UILabel, UITexture.
// Nothing is drawn; widgets keep their values. Each frame a widget that has a material gets a UIDrawCall (whose
// dynamicMaterial is a copy of that material), fills its geometry through OnFill when something changed, then runs
// OnUpdate.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }
}

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	[System.NonSerialized] UIDrawCall mDrawCall;
	[System.NonSerialized] bool mChanged = true;
	[System.NonSerialized] BetterList<Vector3> mVerts;
	[System.NonSerialized] BetterList<Vector2> mUvs;
	[System.NonSerialized] BetterList<Color32> mCols;

	public Color color { get { return mColor; } set { mColor = value; mChanged = true; } }
	public int depth { get { return mDepth; } set { mDepth = value; mChanged = true; } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(0, value); mChanged = true; } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(0, value); mChanged = true; } }

	/// <summary>The draw call that renders this widget: null until the widget's first frame with a material, and while it is disabled.</summary>
	public UIDrawCall drawCall { get { return mDrawCall; } }

	internal void MarkChanged() { mChanged = true; }

	/// <summary>The material the widget is drawn with (none for a plain widget).</summary>
	internal virtual Material drawMaterial { get { return null; } }

	/// <summary>Whether the widget has what OnFill needs.</summary>
	internal virtual bool canFill { get { return true; } }

	/// <summary>Snaps the widget to whole pixels; sprites also take their sprite's size.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y), Mathf.RoundToInt(pos.z));
	}

	/// <summary>Fills the widget's geometry: vertices, texture coordinates and vertex colours.</summary>
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }

	/// <summary>Runs every frame after the geometry is up to date.</summary>
	protected virtual void OnUpdate() { }

	protected void Update()
	{
		Material mat = drawMaterial;
		if (mat == null) mDrawCall = null;
		else if (mDrawCall == null || mDrawCall.baseMaterial != mat)
		{
			mDrawCall = new UIDrawCall(mat);
			mChanged = true;
		}

		if (mChanged && canFill)
		{
			mChanged = false;
			if (mVerts == null)
			{
				mVerts = new BetterList<Vector3>();
				mUvs = new BetterList<Vector2>();
				mCols = new BetterList<Color32>();
			}
			mVerts.Clear(); mUvs.Clear(); mCols.Clear();
			OnFill(mVerts, mUvs, mCols);
		}
		OnUpdate();
	}

	protected void OnDisable()
	{
		mDrawCall = null;
		mChanged = true;
	}
}

public abstract class UIBasicSprite : UIWidget
{
	[SerializeField] protected float mFillAmount = 1f;

	/// <summary>Visible fraction of the sprite, 0..1.</summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); MarkChanged(); }
	}
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	/// <summary>The atlas entry of spriteName, looked up when the geometry is filled.</summary>
	[System.NonSerialized] protected UISpriteData mSprite;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; mSprite = null; MarkChanged(); }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; mSprite = null; MarkChanged(); }
	}

	/// <summary>The atlas texture (the main texture of the atlas material).</summary>
	public Texture mainTexture
	{
		get
		{
			Material mat = drawMaterial;
			return mat != null ? mat.mainTexture : null;
		}
	}

	internal override Material drawMaterial { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } }

	internal override bool canFill { get { return GetAtlasSprite() != null && mainTexture != null; } }

	UISpriteData GetAtlasSprite()
	{
		if (mSprite == null && mAtlas != null) mSprite = mAtlas.GetSprite(mSpriteName);
		return mSprite;
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sp = GetAtlasSprite();
		if (sp != null)
		{
			width = sp.width;
			height = sp.height;
		}
	}

	/// <summary>One quad of width x height centred on the widget, in the order (left,bottom) (left,top) (right,top) (right,bottom).</summary>
	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		UISpriteData sp = GetAtlasSprite();
		Texture tex = mainTexture;
		if (sp == null || tex == null) return;

		Rect uv = NGUIMath.ConvertToTexCoords(new Rect(sp.x, sp.y, sp.width, sp.height), tex.width, tex.height);
		float x0 = -0.5f * mWidth, x1 = 0.5f * mWidth, y0 = -0.5f * mHeight, y1 = 0.5f * mHeight;
		verts.Add(new Vector3(x0, y0, 0f));
		verts.Add(new Vector3(x0, y1, 0f));
		verts.Add(new Vector3(x1, y1, 0f));
		verts.Add(new Vector3(x1, y0, 0f));
		uvs.Add(new Vector2(uv.xMin, uv.yMin));
		uvs.Add(new Vector2(uv.xMin, uv.yMax));
		uvs.Add(new Vector2(uv.xMax, uv.yMax));
		uvs.Add(new Vector2(uv.xMax, uv.yMin));
		Color32 c = mColor;
		for (int i = 0; i < 4; i++) cols.Add(c);
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; MarkChanged(); }
	}
}

public class UITexture : UIBasicSprite
{
	/// <summary>The material the texture is drawn with; its draw call's dynamicMaterial is a copy of it.</summary>
	public Material material;

	internal override Material drawMaterial { get { return material; } }
}
