/*
 * A panel shown while an item is selected, with the item's icon, localized name and description,
 * and a slowly rotating glow. Enable stores the item and plays the enter or exit Animator state.
 * The lifecycle hooks reveal the content and finally deactivate the object; nothing in this class
 * calls them. Escape cancels the selection in the item window and in GameManager rather than
 * hiding the panel directly.
 */
using UnityEngine;
using EveryPang.OutGame;

namespace EveryPang.Game
{
	public class UISelectItemMessage : EscapeKeyProcess
	{
		public GameObject back;
		public GameObject pivot;
		
		public MultipleNGUISprite itemIcon;
		public UI2DSprite iconEffect;
		public UILabel titleLabel;
		public UILabel messageLable;
		
		public Animator animator { get; private set; }
		
		public int itemId { get; private set; }
		
		public bool isEnable { get; protected set; }
		
		void Awake()
		{
			// Content starts hidden; EnableStart reveals it.
			back.SetActive(false);
			pivot.SetActive(false);
			
			animator = GetComponent<Animator>();
		}
		
		protected virtual void EnableStart()
		{
			back.SetActive(true);
			pivot.SetActive(true);
			
			// Inactive children are included, and each widget is marked visible after the content
			// is switched on.
			UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
			for(int i=0; i<widgets.Length; ++i)
			{
				widgets[i].UpdateVisibility(true, true);
			}
		}
		
		protected virtual void EnableEnd()
		{

		}
		
		protected virtual void DisableStart()
		{

		}
		
		protected virtual void DisableEnd()
		{
			gameObject.SetActive(false);
		}
		
		protected override void Update()
		{
			base.Update();
			
			// The glow spins at 20 degrees per second around z.
			iconEffect.transform.Rotate(new Vector3(0.0f, 0.0f, Time.deltaTime * 20.0f));
		}
		
		protected override void OnEscapeClick()
		{
			GameUIManager.I.itemWindow.DeselectItem();
			
			// Clears the selected item id and both selected cells.
			GameManager.I.selectItemId = 0;
			GameManager.I.selectCells[0] = null;
			GameManager.I.selectCells[1] = null;
		}
		
		public void Enable(bool enable_)
		{
			// This is the hiding path; the item id becomes 0 while the exit state plays.
			Enable(enable_, 0);
		}
		
		public void Enable(bool enable_, int item_id)
		{
			itemId = item_id;
			isEnable = enable_;
			
			if(isEnable)
			{
				gameObject.SetActive(true);
				
				itemIcon.SetSprite(itemId);
				// Localization keys follow the item id; id 110020 reads item_110020 and
				// desc_item_110020.
				titleLabel.text = StringLocalUtil.GetStrTable(string.Format("item_{0}", itemId));
				messageLable.text = StringLocalUtil.GetStrTable(string.Format("desc_item_{0}", itemId));
				
				animator.Play("SelectItemMessage-Enable", 0, 0.0f);
			}
			else
			{
				animator.Play("SelectItemMessage-Disable", 0, 0.0f);
			}
		}
	}
}
