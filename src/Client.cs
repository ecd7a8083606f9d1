using System.Security.Cryptography;

#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
using UnityEngine.SceneManagement;

using DG.Tweening;


public class Client : MonoSingleton<Client>
{
	protected override void Construct()
	{
		 
	}

    protected override void Release()
    {
		 
	}
}
