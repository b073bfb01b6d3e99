using System.Collections.Generic;

/// <summary>
/// Adds a duplicate-free list of dependent thumbs that subclasses update. Attach returns whether
/// the thumb was already listed, and Detach returns whether one was removed.
/// </summary>
public abstract class DependableInteractiveObject : InteractiveObject
{
	protected List<DependedInteractiveThumb> dependedObjects = new List<DependedInteractiveThumb>();

	public virtual bool AttachDependedThumb(DependedInteractiveThumb thumb)
	{
		bool contained = dependedObjects.Contains(thumb);
		if (!contained) {
			dependedObjects.Add(thumb);
		}
		return contained;
	}

	public virtual bool DetachDependedThumb(DependedInteractiveThumb thumb)
	{
		return dependedObjects.Remove(thumb);
	}
}
