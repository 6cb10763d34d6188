/*
 * Draws a Text2D's current string with a Direct3D font through an object-space sprite, so the
 * device's current world, view and projection transforms place the text.
 */
using System;
using Motr3D.Primitives;
using Microsoft.DirectX.Direct3D;

namespace Motr3D.D3DImplementation.Implementations
{
    public class D3DText2D:Object3DImplementation
    {
        private Device device;
        private Sprite sprite;
        private Font font;
        private Text2D text2D;
        public D3DText2D(Text2D text2D,Device device):base(text2D)
        {
            this.device=device;
            this.text2D=text2D;
            sprite=new Sprite(device);
            // This mirrors the sprite's y axis. With ObjectSpace drawing, the glyphs then pass
            // through the scene transforms with y negated.
            sprite.Transform=Microsoft.DirectX.Matrix.Scaling(1,-1,1);
            font=new Font(device,text2D.Font);
        }

        protected override void DisposeImplementation()
        {
            sprite.Dispose();
            font.Dispose();
        }

        public override void DrawSelf()
        {
            sprite.Begin(SpriteFlags.ObjectSpace|SpriteFlags.AlphaBlend);
            font.DrawText(sprite,this.text2D.CurrentText, 0, 0,this.text2D.Color);
            sprite.End();
        }

        public override void Update()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public override void Optimize()
        {
            // Fills the font cache with the current text and with glyph and character codes 0 to
            // 255, so later draws skip that work.
            font.PreloadText(this.text2D.CurrentText);
            font.PreloadGlyphs(0,255);
            font.PreloadCharacters(0,255);
        }
    }
}
