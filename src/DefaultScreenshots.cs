/*
 * Holds the placeholder and per-region default screenshot textures, and builds two render textures
 * from sizes set in the inspector. Awake creates both render textures with a 24-bit depth buffer
 * and exposes them through read-only properties. Start then checks the assigned assets and only
 * logs errors, so the component keeps running even when something is missing.
 */
using UnityEngine;

[AddComponentMenu("TordeRel/Bridge/Profile/DefaultScreenshots")]
public class DefaultScreenshots : SingletonMonoBehaviour<DefaultScreenshots>
{
	public Texture2D slotPlaceholderScreenshot;	
	public Texture2D[] region0DefaultScreenshots;
	public Texture2D[] region1DefaultScreenshots;
	public Texture2D[] region2DefaultScreenshots;
	public Texture2D[] region3DefaultScreenshots;
	public Texture2D[] region4DefaultScreenshots;
		
	/// <summary>
	/// The float components are cast to int in Awake, so a size such as 512.7 gives a
	/// 512-pixel-wide texture.
	/// </summary>
	public Vector2 screenshotSize = new Vector2(512, 384);
	public Vector2 facebookScreenshotSize = new Vector2(960, 720);
	public int facebookScreenshotJPEGQuality = 75;
	
	private RenderTexture _screenshotTexture;
	
	public RenderTexture screenshotTexture { get { return _screenshotTexture; } }
	
	private RenderTexture _facebookScreenshotTexture;
	
	public RenderTexture facebookScreenshotTexture { get { return _facebookScreenshotTexture; } }
	
	// Called during Awake to allow the class to initialize itself
	private void Awake() 
	{
		// Built in Awake rather than Start so the textures exist before other components' Start
		// methods run and read the properties.
		_screenshotTexture = new RenderTexture((int) (screenshotSize.x), (int) (screenshotSize.y), 24);	
		_facebookScreenshotTexture = new RenderTexture((int) (facebookScreenshotSize.x), (int) (facebookScreenshotSize.y), 24);		
	}
		
	// Check that all screenshots are assigned
	private void Start() 
	{
		if (slotPlaceholderScreenshot == null)
		{
			Debug.LogError("No placeholder slot screenshot defined!");
		}
		
		// Every region must hold exactly six screenshots; a wrong count logs the same message for
		// any region, so the log does not say which region failed.
		if (region0DefaultScreenshots.Length != 6)
		{
			Debug.LogError("Invalid number of default screenshots for regions!");
		}
		
		if (region1DefaultScreenshots.Length != 6)
		{
			Debug.LogError("Invalid number of default screenshots for regions!");
		}
		
		if (region2DefaultScreenshots.Length != 6)
		{
			Debug.LogError("Invalid number of default screenshots for regions!");
		}
		
		if (region3DefaultScreenshots.Length != 6)
		{
			Debug.LogError("Invalid number of default screenshots for regions!");
		}
		
		if (region4DefaultScreenshots.Length != 6)
		{
			Debug.LogError("Invalid number of default screenshots for regions!");
		}
	}
}
