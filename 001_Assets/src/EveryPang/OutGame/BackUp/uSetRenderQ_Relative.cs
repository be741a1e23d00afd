/*
 * Keeps a Renderer, and those of its direct children, drawn just above an NGUI widget by setting
 * their material render queue relative to the widget's draw call. Each Init starts Co_Init.
 * Co_Init hides the renderer object until the widget has a draw call, applies the queue in
 * UpdateRenderQ, then shows the object again. With initOnStart_ set, Start runs this once; the
 * public Init overloads swap the renderer object or the widget and run it again.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class uSetRenderQ_Relative : MonoBehaviour
{
	// TargetObject = Render 기준 Object. 
	// RendererObject = 변경시킬 Renderer 가 속한 Object. (SpineComponent 있는 Object. 또는 ParticleSystem 있는 Object.)

	[SerializeField]
	private UIWidget targetWidget;

	[SerializeField]
	private GameObject rendererObject_;

	[SerializeField] 
	int relativeRenderQ_ = 1; // targetWidget.RenderQ +1

	[SerializeField]
	int resultRenderQ_ = 1; /// 설정된 결과

	[SerializeField]
	private bool initOnStart_ = true;

	private float timeOutSecond = 1.5f;

	private void Start()
	{
		if(initOnStart_)
			Init();
	}

	public void Init(GameObject _rendererObj)
	{
		rendererObject_ = _rendererObj;
		Init();
	}

	public void Init(UIWidget _widget)
	{
		targetWidget = _widget;
		Init();
	} 

	private void Init()
	{
		StartCoroutine(Co_Init());
	}

	private IEnumerator Co_Init()
	{
		if (rendererObject_ != null)
			rendererObject_.gameObject.SetActive(false);


		// Polls each frame with no time limit, so the renderer stays hidden for as long as the
		// widget has no draw call.
		yield return new WaitUntil(() => targetWidget.drawCall != null);

		if (targetWidget.drawCall == null)
			yield break;


		UpdateRenderQ();

		if (rendererObject_ != null)
			rendererObject_.gameObject.SetActive(true);
	}

	private void UpdateRenderQ()
	{
		if (targetWidget.drawCall == null || rendererObject_ == null)
			return;


		if (rendererObject_ != null)
			rendererObject_.gameObject.SetActive(true);
		
		// Example: a draw-call queue of 3000 with relativeRenderQ_ 1 gives 3001, drawn after the
		// widget.
		resultRenderQ_ = targetWidget.drawCall.renderQueue + relativeRenderQ_;

		// Reading Renderer.material gives the renderer its own material instance, so the queue
		// change doesn't alter the shared material asset.
		Renderer renderer = rendererObject_.GetComponent<Renderer>();

		if (renderer != null && renderer.material != null)
			renderer.material.renderQueue = resultRenderQ_;

		SkeletonAnimation skeletonRenderer = rendererObject_.GetComponent<SkeletonAnimation>();

		if (skeletonRenderer != null)
		{
			skeletonRenderer.SetMaterials(renderer.materials);
		}

		// Covers only immediate children; deeper descendants keep their render queue.
		for (int i = 0; i < rendererObject_.transform.childCount; i++)
		{
			var child = rendererObject_.transform.GetChild(i);

			var childRenderer = child.GetComponent<Renderer>();

			if (childRenderer == null)
				continue;

			if (childRenderer.material == null)
				continue;

			childRenderer.material.renderQueue = resultRenderQ_;
		}
	}
}
