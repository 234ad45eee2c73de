/*
 * Before the first scene loads, additively loads the scene ManagerSceneTest, unless a scene with
 * that name is already loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class ManagerSceneAutoLoader
{
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
	static void LoadManagerScene()
	{
		string sceneName = "ManagerSceneTest";
		// Scene is a struct, so the lookup result can only be checked with IsValid.
		if ( !SceneManager.GetSceneByName( sceneName ).IsValid() )   //nullチェックではダメ
		{
			Debug.Log("RuntimeInitializeOnLoadMethodで呼び出し");
			SceneManager.LoadScene( sceneName, LoadSceneMode.Additive );
		}
	}
}
