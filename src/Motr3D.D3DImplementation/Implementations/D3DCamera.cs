/*
 * Renders a camera's view into an offscreen A8R8G8B8 texture sized to the camera, then draws that
 * texture onto the current target as a sprite placed at the camera's location. Target sends device
 * output to the texture and DrawSelf draws the texture. A camera resize runs Update, which
 * rebuilds the texture, surface, sprite and the device depth-stencil. One lock serializes these
 * three methods, so a rebuild cannot swap the surface in the middle of a draw.
 */
using System.Drawing;
using Microsoft.DirectX.Direct3D;

namespace Motr3D.D3DImplementation.Implementations
{
    public class D3DCamera:Object3DImplementation,ICameraImplementation
    {

        private Texture renderTarget;
        private Surface renderSurface;
        private Device device;
        private Camera camera;
        private Sprite sprite;
        private object objectLock=new object();

        public D3DCamera(Camera camera,Device device):base(camera)
        {
            this.device=device;
            this.camera=camera;
            // This runs before the texture is made so that the device depth-stencil is at least as
            // large as the new render target.
            AdjustDepthStencil();
            renderTarget=new Texture(device,camera.Width,camera.Height,1,Usage.RenderTarget,Format.A8R8G8B8,Pool.Default);
            renderSurface=renderTarget.GetSurfaceLevel(0);
            sprite=new Sprite(device);
            camera.Resized+=new CameraEventHandler(CameraResized);

        }

        protected override void DisposeImplementation()
        {
            renderTarget.Dispose();
            renderSurface.Dispose();
            sprite.Dispose();
            // Update calls this method and then subscribes again, so the camera keeps a single
            // handler.
            camera.Resized-=new CameraEventHandler(CameraResized);
        }

        public void Target()
        {
            lock(objectLock)
            {
                device.SetRenderTarget(0,renderSurface);
            }
        }

        public override void DrawSelf()
        {
            lock(objectLock)
            {
                sprite.Begin(0);
                sprite.Draw(renderTarget,new System.Drawing.Rectangle(0,0,camera.Width,camera.Height),new Microsoft.DirectX.Vector3(0,0,0),new Microsoft.DirectX.Vector3(camera.Location.X,camera.Location.Y,0),System.Drawing.Color.White);
                sprite.End();
            }
        }

        protected void AdjustDepthStencil()
        {
            int height;
            int width;
            // Each dimension takes the larger of the viewport and the camera. For example, an
            // 800x600 viewport with a 1024x512 camera gives a 1024x600 D16 surface, so one
            // depth-stencil serves both targets.
            if(device.Viewport.Height>camera.Height)
                height=device.Viewport.Height;
            else
                height=camera.Height;
            if(device.Viewport.Width>camera.Width)
                width=device.Viewport.Width;
            else
                width=camera.Width;
            // The previous depth-stencil surface is disposed before it is replaced.
            if(device.DepthStencilSurface!=null)
                device.DepthStencilSurface.Dispose();
            device.DepthStencilSurface=device.CreateDepthStencilSurface(width,height,DepthFormat.D16,MultiSampleType.None,0,false);
        }

        private void CameraResized(Camera camera)
        {
            Update();
        }

        public override void Update()
        {
            lock(objectLock)
            {
                DisposeImplementation();
                AdjustDepthStencil();
                renderTarget=new Texture(device,camera.Width,camera.Height,1,Usage.RenderTarget,Format.A8R8G8B8,Pool.Default);
                renderSurface=renderTarget.GetSurfaceLevel(0);
                sprite=new Sprite(device);
                camera.Resized+=new CameraEventHandler(CameraResized);
            }
        }
        public override void Optimize()
        {
        
        }
    }

}
