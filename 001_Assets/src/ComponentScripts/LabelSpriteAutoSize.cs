/*
 * UILabel that, each time it is marked changed, resizes a sliced background sprite so it wraps the
 * printed text plus the sprite's borders.
 */
using UnityEngine;

public class LabelSpriteAutoSize : UILabel
{
    public UISprite autoSizeSP;

    int orignalWidth;
    int orignalHeignt;

    bool IsVailed
    {
        get { return autoSizeSP != null && autoSizeSP.type == UIBasicSprite.Type.Sliced; }
    }

    public override void MarkAsChanged()
    {
        base.MarkAsChanged();

        if (IsVailed)
        {
            // Measured once from the atlas sprite with padding, scaled by pixelSize and rounded up
            // to an even value: a width of 37 becomes 38.
            if (orignalWidth == 0 || orignalHeignt == 0)
            {
                var data = autoSizeSP.GetAtlasSprite();
                int w = Mathf.RoundToInt(autoSizeSP.pixelSize * (data.width + data.paddingLeft + data.paddingRight));
                int h = Mathf.RoundToInt(autoSizeSP.pixelSize * (data.height + data.paddingTop + data.paddingBottom));

                if ((w & 1) == 1) ++w;
                if ((h & 1) == 1) ++h;

                orignalWidth = w;
                orignalHeignt = h;
            }

            Vector2 size = this.printedSize;

            var trans = autoSizeSP.transform;

            var px = trans.localPosition;
            var _scale = trans.localScale;

            size.x *= _scale.x;
            size.y *= _scale.y;

            var border = autoSizeSP.border;
            // With printed size (100, 20), unit scale, border (10, 8, 10, 8) and sprite y at -12,
            // the height is 20 + 16 + (12 - 8) × 2 = 44 and the width is 100 + 20 = 120.
            size.y += border.y + border.w + (-px.y - border.y) * 2;
            size.x += border.x + border.z;

            autoSizeSP.width = Mathf.RoundToInt(size.x);
            autoSizeSP.height = Mathf.RoundToInt(size.y);
        }
    }
}
