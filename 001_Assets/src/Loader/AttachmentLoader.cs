using System;

namespace Spine
{
	/// <summary>Returns attachments to be used when loading skeleton data.</summary>
	public interface AttachmentLoader
	{
		/// <summary>
		/// May return null to not load any attachment.
		/// </summary>
		RegionAttachment NewRegionAttachment (Skin skin, String name, String path);

		/// <summary>
		/// May return null to not load any attachment.
		/// </summary>
		MeshAttachment NewMeshAttachment (Skin skin, String name, String path);

		/// <summary>
		/// May return null to not load any attachment.
		/// </summary>
		SkinnedMeshAttachment NewSkinnedMeshAttachment (Skin skin, String name, String path);

		/// <summary>
		/// May return null to not load any attachment.
		/// </summary>
		BoundingBoxAttachment NewBoundingBoxAttachment (Skin skin, String name);
	}
}
