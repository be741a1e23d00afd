/*
 * A single number sprite whose id is its colour type's base value plus the number.
 */
using UnityEngine;

namespace EveryPang.Game
{
	public class UINumberText : MonoBehaviour
	{
		/// <summary>
		/// Each value is a base sprite id for one colour set; the two boss names are aliases of
		/// DAMAGE and HEAL.
		/// </summary>
		public enum Type
		{
			BONUS	= 0,
			BLUE	= 200,
			YELLOW	= 300,
			ORANGE	= 400,
			GRAY	= 500,
			PINK	= 600,
			WHITE	= 700,
			GREEN	= 800,
			DAMAGE	= 900,
			HEAL	= 1000,
			BOSS_HP_MINUS = DAMAGE, BOSS_HP_PLUS = HEAL,
		}
		
		public MultipleNGUI2DSprite ngui2DSprite;
		
		public Type type { get; private set; }
		public int number { get; private set; }
		
		void Start()
		{

		}
		
		void Update()
		{

		}
		
		public void SetNumber(Type type_, int number_)
		{
			type = type_;
			number = number_;
			
			// For example, YELLOW with 7 gives sprite 307, and BONUS with 5 gives 5.
			int sprite_id = (int)type + number;
			ngui2DSprite.SetSprite(sprite_id);
			// The widget is resized to match the new sprite's native size.
			ngui2DSprite.ui2DSprite.MakePixelPerfect();
		}
	}
}
