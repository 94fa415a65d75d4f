/*
 * Base for open and hide animations: each start method stores the completion callback that
 * subclasses invoke when their animation ends.
 */
using UnityEngine;
using System;

public abstract class AbstractAnim : MonoBehaviour {

	protected Action onHideAnimFinished;
	protected Action onOpenAnimFinished;
	
	public virtual void OnOpenAnimStart(Action onOpenAnimFinished)
	{
		this.onOpenAnimFinished = onOpenAnimFinished;
	}
	
	public virtual void OnHideAnimStart(Action onHideAnimFinished)
	{
		this.onHideAnimFinished = onHideAnimFinished;
	}
}
