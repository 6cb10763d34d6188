/*
 * Stores the point an object faces and raises OnReTarget after each change. The three-float
 * overload builds a VertexStruct and calls the virtual VertexStruct overload, so overriding that
 * overload also covers calls made with coordinates.
 */
using System;

namespace Engine3D
{
    public abstract class DirectionnalObject3D : Object3D
    {
        #region attributes

        protected VertexStruct target;            //target

        #endregion attributes
        #region property

        public event EventHandler OnReTarget;               //on change de target
        #endregion property

        #region methodes

        public virtual void PointAt(VertexStruct target)
        {
            // The target is assigned before the event fires, so handlers read the new value.
            this.target = target;
            if(OnReTarget != null)
                OnReTarget(this, EventArgs.Empty);
        }
        public virtual void PointAt(float tX, float tY, float tZ)
        {
            PointAt(new VertexStruct(tX, tY, tZ));
        }
        #endregion
    }
}
