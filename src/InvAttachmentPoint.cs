using UnityEngine;

/// <summary>
/// Attachment point attach on the body of character
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified prefab and return the attached object.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Attaching the same prefab again keeps the existing child; a different prefab, or null,
		// destroys the current child first.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			if (mChild != null)
			{
				Destroy(mChild);
			}

			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = (GameObject)Instantiate(mPrefab, t.position, t.rotation);
                mChild.transform.parent = t;

                Transform ct = mChild.transform;
				// After parenting, the local transform is reset so the child sits exactly on the
				// attachment point at unit scale.
				ct.localPosition = Vector3.zero;
				ct.localRotation = Quaternion.identity;
				ct.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
