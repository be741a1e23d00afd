/*
 * Draws an HP bar for an obstacle block. Init records the maximum, places a divider line at each
 * HP step boundary, moves every child sprite onto the given sorting layer and fills the bar. SetHp
 * later shrinks the gauge to the current fraction. Init has to run before SetHp, which divides by
 * the stored maximum.
 */
using UnityEngine;

namespace EveryPang.Game
{
    public class ObstockBlockHpObject : MonoBehaviour
    {
        public SpriteRenderer hpGauge;

        private int _maxHp;

        //--------------------------------------------------------------------------------------------------
        public void Init(string sorting_layer, int max_hp)
        {
            _maxHp = max_hp;
            // Lines are created before the renderer lookup, so they are already children and get
            // the sorting layer too.
            CreateLine();

            SpriteRenderer[] renderer_array = GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < renderer_array.Length; i++)
            {
                renderer_array[i].sortingLayerName = sorting_layer;
            }

            SetHp(_maxHp);
        }

        //--------------------------------------------------------------------------------------------------
        public void SetHp(int hp_)
        {
            // Example: max 4 and hp 3 give 0.75, which scales both the texture tiling and the
            // sprite's width to three quarters. Reading material gives this renderer its own
            // material instance, so other gauges are unaffected.
            float per = (float)hp_ / _maxHp;
            hpGauge.material.mainTextureScale = new Vector2(per, 1.0f);
            hpGauge.transform.localScale = new Vector3(per, 1.0f, 1.0f);
        }

        //--------------------------------------------------------------------------------------------------
        private void CreateLine()
        {
            GameObject obj_src = Resources.Load("PELNENO/Object/ObstockBlockHpLine") as GameObject;
            // Example: a 120-pixel-wide texture and max 4 give a step of 30, with lines at x
            // offsets 30, 60 and 90 from the gauge. A max of 1 makes no lines.
            float width = hpGauge.sprite.texture.width / (float)_maxHp;
            for (int i = 1, joint_max = _maxHp - 1; i <= joint_max; ++i)
            {
                GameObject line_obj = GameObject.Instantiate(obj_src) as GameObject;
                line_obj.transform.SetParent(this.transform);
                line_obj.transform.position = hpGauge.transform.position + new Vector3(i * width, 0.0f, 0.0f);
            }
        }
    }
}
