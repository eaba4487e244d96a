/*
 * Spawns a character model under AppearanceRoot, puts it on layer 11, loops its "ready" animation
 * and shows it in AppearanceUI through a camera that renders into a RenderTexture. Start builds
 * from pre unless the object is named "MonsterClone". CreateModel destroys the earlier model
 * first, so repeated calls swap models.
 */
using Assets.Core;
using Assets.GameLogic.GameModules.CharacterModule;
using UnityEngine;

public class Multiplayer_ChoiseLevel : MonoBehaviour
{
	public UITexture AppearanceUI;

	public Transform AppearanceRoot;

	public Camera AppearanceCamera;

	private GameObject _appearance;

	private RenderTexture _appearanceTexture;

	public string pre;
    

	private void Start()
	{
        if(this.gameObject.name != "MonsterClone")
		{
		    CreateModel(pre);
		}
	}

	public void CreateModel(string pre)
	{

	    if (_appearance)
	    {
	        DestroyImmediate(_appearance);
	    }
	    MultiplayerCreateAppearance(pre);
	    createAppearance();
	}
  

	private void MultiplayerCreateAppearance(string pre)
	{
		GameObject gameObject = Module<CharacterManager>.Instance.CreateCharacterAppearance(AppearanceRoot.transform, pre, isNpc: true);
       	gameObject.transform.localEulerAngles = new Vector3(0f, 22f, 0f);//按照一个大概的 角度旋转
		gameObject.GetComponent<CharacterAppearance>().GenerateAppearance();
		_appearance = gameObject;
        AppearanceCamera.orthographicSize = 0.37f;
        AppearanceUI.gameObject.transform.localScale=new Vector3(360,387,-1);
		gameObject.layer = 11;
		// Only direct children get layer 11; deeper descendants keep theirs.
		foreach (Transform item in gameObject.transform)
		{
			item.gameObject.layer = 11;
		}
		// The path is resolved relative to AppearanceRoot, so the model must sit directly under it
		// with an "Appearance" child, or the next line throws.
		Transform transform = AppearanceRoot.Find(gameObject.name + "/Appearance");
		transform.animation["ready"].wrapMode = WrapMode.Loop;
		transform.animation.Play("ready");
	}
 	
	private void createAppearance()
	{
		// The texture is built once and reused by later CreateModel calls.
		if (!_appearanceTexture)
		{
			_appearanceTexture = new RenderTexture(700, 800, 32);
		    _appearanceTexture.name = "appTexure";
			_appearanceTexture.Create();
			AppearanceCamera.targetTexture = _appearanceTexture;
			AppearanceUI.mainTexture = _appearanceTexture;
			AppearanceCamera.gameObject.active = false;
			AppearanceCamera.gameObject.active = true;
		}
	}
   


}
