/*
 * Lets callers without their own MonoBehaviour start coroutines on the singleton's instance.
 */
using System.Collections;
using UnityEngine;

public class UbhCoroutine : UbhSingletonMonoBehavior<UbhCoroutine>
{
	protected override void Awake()
	{
        base.Awake();
	}

    public static Coroutine StartIE(IEnumerator routine)
    {
        return instance.StartCoroutine(routine);
    }
}
