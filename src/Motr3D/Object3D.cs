using System;
using System.Collections.Generic;
using System.Threading;
using Math32;
using Math32.LinearAlgebra;
using Motr3D.Prebuilt;

namespace Motr3D
{
    /// <summary>
    /// 	The base class of *all* 3D world objects.
    /// 	Objects can contain child objects. All objects inherit properties
    /// 	from their parents / ancestors.
    /// </summary>
    /// <remarks>
    /// <para>
    ///     As mentioned, all of this object's child-objects will be
    ///     transformed according to the current RootTransformation.
    /// </para>
    /// <para>
    ///     Note that objects making up the scene-tree are typically arranged
    ///     like an upside-down tree (e.g. <b><i>like</i></b> this):
    /// </para>
    /// <code escaped="true">
    ///			         <b>*</b> <i>Empty Scene (root node)</i>
    ///			        /|\
    ///			       <i>/ | \</i>
    ///			      <b>*</b>      <b>*</b>
    ///			              <i>\   / \</i>
    ///			               <b>*</b> <b>*</b>
    /// </code>
    /// <para>
    ///     The algorithm which performs tree-traversal must therefore follow
    ///     the siblings-then-child traversal pattern, called a Pre-Order traversal
    /// </para>
    /// </remarks>
    public abstract class Object3D : IDisposable
    {
        /// <summary>
        /// Draw waits at most this long for the object's monitor; if it can't get it, the object is
        /// not drawn in that frame.
        /// </summary>
        public const int OBJECT_DRAW_TIMEOUT_MS = 500;

        protected String name = "Object 3D";
        protected List<Object3D> children = new List<Object3D>();
        /// <summary>
        /// Every new object starts with the shared god as its parent, but it is not added to god's
        /// children list.
        /// </summary>
        protected Object3D parent = god;
        protected Matrix44 currentTransform = Matrix44.Identity;
        protected Matrix44 currentWorldTransform = Matrix44.Identity;

        public Matrix44 currentRotationMatrix = Matrix44.Identity;
        public Matrix44 currentTranslationMatrix = Matrix44.Identity;
        public Matrix44 currentScalingMatrix = Matrix44.Identity;
        /// <summary>
        /// Looks from the origin toward +x, the same forward direction the viewport uses for
        /// cameras.
        /// </summary>
        public Matrix44 currentLookAtMatrix = Matrix44.LookAtCamera(new Vertex(0, 0, 0), new Vertex(1, 0, 0));
        public Matrix44 currentTransformationMatrix = Matrix44.Identity;

        /// <summary>
        /// Guards the children list and the parent link; Draw, Lock and Dispose use the monitor of
        /// the object itself instead.
        /// </summary>
        protected Object object3DLock  = new Object();
        private object tag;

        protected Vertex objectNormal = new Vertex(1, 0, 0);

        private bool showAxes;
        private Axes axes;

        /// <summary>
        /// Volatile because the render thread reads it while other threads set it.
        /// </summary>
        private volatile bool blockRenderLoop = false;
        private   bool disposed = false;

        protected FillMode fillMode;
        protected CullMode cullMode;
        protected Lighting lighting;
        protected Visibility visibility;
        protected Projection projection;

        protected bool locked = false;

        protected float rotationX;
        protected float rotationY;
        protected float rotationZ;

        /// <summary>
        /// Draw calls this only while holding this object's monitor.
        /// </summary>
        protected abstract void DrawSelf(Camera camera);

        public event EventHandler Disposing;
        public event EventHandler Retiring;
        public event TranslatedEventHandler Translated;
        public event RotatedEventHandler Rotated;
        public event ScaledEventHandler Scaled;
        public event PointedAtEventHandler PointedAt;
        public event Object3DEventHandler VisibilityChanged;
        public event Object3DEventHandler LightingChanged;
        public event Object3DEventHandler CullModeChanged;
        public event Object3DEventHandler FillModeChanged;
        public event Object3DEventHandler ProjectionChanged;
        public event Object3DEventHandler ParentChanged;
        public event Object3DEventHandler ChildrenChanged;
        public event DrawingEventHandler Drawing;
        public event Object3DLockEventHandler Locked;

        ~Object3D()
        {
            Dispose(false);
        }

        public void Dispose() {
            Dispose (true);
        }
        protected virtual void Dispose(bool dispose) {

            // Same monitor as Draw, so disposal waits for a draw in progress, and drawing waits up
            // to OBJECT_DRAW_TIMEOUT_MS for disposal to finish.
            Monitor.Enter(this);
            if (dispose) {
                // Each child's Dispose removes it from this list through parent.RemoveChild, so
                // the count drops by one each time; the loop relies on each child's parent being
                // this object.
                while(children.Count != 0) {
                    children[0].Dispose();
                }
                parent.RemoveChild(this);
                GC.SuppressFinalize(this);
                disposed = true;
                // Disposing is raised while this object's monitor is still held.
                OnDisposing();
            }
            Monitor.Exit(this);
        }

        /// <summary>
        /// One instance shared by every Object3D; it is the parent of any object that has no other
        /// parent.
        /// </summary>
        protected static God god = new God();

        public virtual String Name {
            get {
                return name;
            }
            set {
                this.name = value;
            }
        }

        public bool Disposed {
            get {
                return disposed;
            }
        }

        public virtual FillMode FillMode {
            get {
                return this.fillMode;
            }
            set {
                this.fillMode = value;
                OnFillModeChanged ();
            }
        }
        public virtual CullMode CullMode {
            get {
                return cullMode;
            }
            set {
                cullMode = value;
                OnCullModeChanged();
            }

        }
        public virtual Lighting Lighting {
            get {
                return lighting;
            }
            set {
                lighting = value;
                OnLightingChanged();
            }
        }
        public virtual Visibility Visibility {
            get {
                return visibility;
            }
            set {
                visibility = value;
                OnVisibilityChanged();
            }

        }
        public virtual Projection Projection {
            get {
                return projection;
            }
            set {
                projection = value;
                OnProjectionChanged();
            }
        }

        public virtual bool BlockRenderLoop {
            get {
                return blockRenderLoop;
            }
            set {
                this.blockRenderLoop = value;
                // Retiring is raised on whichever value is set, for this object and its direct
                // children only, not for deeper descendants.
                OnRetiring();
                lock(object3DLock)
                    foreach(Object3D o in children)
                        o.OnRetiring();
            }
        }

        /// <summary>
        ///     Gets a reference to this Object3D's parent node
        ///     in the scene tree.
        /// </summary>
        /// <value>
        /// 	The parent Object3D.
        /// </value>
        public Object3D Parent {
            get {
                return parent;
            }
            // Only changes the link; neither the old nor the new parent's children list is
            // updated, so use AddChild or RemoveChild to keep the two in step.
            set {
                lock(object3DLock) {
                    parent = value;
                    if (value==null)
                        parent = god;
                    OnParentChanged();
                }
            }
        }

        /// <summary>
        ///    Gets a set of child-nodes for this Object3D
        /// </summary>
        /// <value>
        /// 	A list of child Object3D instances
        /// </value>
        public List<Object3D> Children {
            // Returns the live list; callers that enumerate it while another thread may change it
            // should copy it first, as the viewport does.
            get {
                return children;
            }
            set {
                lock(object3DLock) {
                    // Replaces the list without changing the Parent of any of the old or new
                    // children.
                    children = value;
                }
            }
        }

        /// <summary>
        /// 	Gets the World Translation Matrix of this Object3D.
        /// </summary>
        /// <value>
        /// 	The world translation matrix.
        /// </value>
        public virtual Matrix44 WorldTranslationMatrix {
            get {
                return this.parent.WorldTranslationMatrix * this.currentTranslationMatrix;
            }
        }

        /// <summary>
        /// 	Gets the World Rotation Matrix  of this Object3D.
        /// </summary>
        /// <value>
        /// 	The world rotation matrix.
        /// </value>
        public virtual Matrix44 WorldRotationMatrix {
            get {
                return this.parent.WorldRotationMatrix * this.currentRotationMatrix;
            }
        }

        /// <summary>
        /// 	Gets the World Scaling Matrix  of this Object3D.
        /// </summary>
        /// <value>
        /// 	The world scaling matrix
        /// </value>
        public virtual Matrix44 WorldScalingMatrix {
            get {
                return this.parent.WorldScalingMatrix * this.currentScalingMatrix;
            }
        }

        /// <summary>
        /// 	Gets the World Transform Matrix  of this Object3D.
        /// </summary>
        /// <value>
        /// 	The world transform matrix.
        /// </value>
        public virtual Matrix44 WorldTransformMatrix {
            get {
                // The object's own rotation, then scaling, then translation, followed by the
                // parent's world transform; PositionInWorld takes the origin through this matrix.
                return currentRotationMatrix * currentScalingMatrix * currentTranslationMatrix * parent.WorldTransformMatrix;
            }
        }

        /// <summary>
        /// 	Gets the position of this Object3D in world coordinates.
        /// </summary>
        /// <value>
        /// 	The position in world.
        /// </value>
        public virtual Vertex PositionInWorld {
            get {
                Vertex v = new Vertex();
                v.Transform (this.WorldTransformMatrix);
                return v;
            }
            set {
                MoveTo (value);
            }
        }

        /// <summary>
        ///     Gets the Tag of this Object3D... the same object as
        ///     what you'd get with System.Windows.Form.Control.Tag
        ///     or System.Windows.Forms.ListViewItem.Tag.
        /// </summary>
        public Object Tag {
            get {
                return this.tag;
            }
            set {
                this.tag = value;
            }
        }

        /// <summary>
        /// 	Adds a child node to this Object3D.
        /// 	All of this object's child-objects will be
        /// 	automagically drawn according to position,
        /// 	orientation, and scale of the parent object.
        /// </summary>
        /// <param name="child">
        /// 	The Object3D to be added as a child of this instance.
        /// </param>
        public virtual void AddChild (Object3D child) {
            // Detach from the old parent first, outside this lock. A child that is already ours is
            // removed and then added again, so it moves to the end of the list.
            child.Parent.RemoveChild (child); // an Object3D has one parent
            lock(object3DLock) {
                this.children.Add (child);
                // Takes the child's lock while this object's lock is still held.
                child.Parent = this;
            }
            OnChildrenChanged();
        }

        /// <summary>
        /// 	Adds the children.
        /// </summary>
        /// <param name='children'>
        /// 	Children to add.
        /// </param>
        public virtual void AddChildren (params Object3D[] children) {
            // C# locks are reentrant, so each AddChild takes this lock again and the whole batch
            // runs under it; ChildrenChanged is raised once per child.
            lock(object3DLock)
                for (int i = 0; i < children.Length; i++)
                    AddChild (children[i]);
        }

        #region ObjectScriptWrappers

        public virtual void AddChildren (List<Object3D> children) {
            lock(object3DLock)
                foreach(Object3D o in children)
                    AddChild (o);
        }
        #endregion

        /// <summary>
        /// 	Removes a child node from this Object3D.
        /// </summary>
        /// <param name="child">
        /// 	The Object3D instance which shall be removed from the node-tree.
        /// </param>
        public virtual void RemoveChild (Object3D child) {
            lock(object3DLock) {
                this.children.Remove (child);
                // The child goes back to god even if it was not in this list.
                child.Parent = god;
            }
        }

        /// <summary>
        /// 	Remove all children from this Object3D instance.
        /// </summary>
        public virtual void RemoveChildren () {
            lock (object3DLock) {
                // Each child is re-parented to god before the list is cleared; ChildrenChanged is
                // raised once for the whole batch.
                foreach(Object3D o in children)
                    o.Parent = god;
                children.Clear();
            }
            OnChildrenChanged();
        }

        /// <summary>
        /// 	The current objectTransform... resulting rotation, translation
        /// 	and scaling Matrix contexts... modified by Translate, Rotate and
        /// 	Scale.
        /// </summary>
        /// <value>
        /// 	The current translation.
        /// </value>
        public virtual Matrix44 CurrentTransform {
            get {
                return this.currentTransform;
            }
            set {
                this.currentTransform = value;
            }
        }

        public virtual bool ShowAxes {
            get {
                return showAxes;
            }
            set {
                if(value)
                {
                    axes = new Axes();
                    this.AddChild(axes);
                }
                else if (axes != null)
                {
                    // Disposing the axes also removes them from this object's children.
                    axes.Dispose();
                }
                this.showAxes = value;
            }
        }

        /// <summary>
        /// 	Translate this instance by the specified vertex, dx, dy and dz.
        /// 	All
        /// </summary>
        /// <param name="vertex">
        /// 	The vertex.
        /// </param>
        public virtual void Translate (Vertex vertex) {
            currentTranslationMatrix.Translate (vertex.x, vertex.y, vertex.z);
        }
        /// <summary>
        /// Translate the specified dx, dy and dz.
        /// </summary>
        /// <param name='dx'>
        /// Delta X.
        /// </param>
        /// <param name='dy'>
        /// Delta Y
        /// </param>
        /// <param name='dz'>
        /// Delta Z.
        /// </param>
        public virtual void Translate (float dx, float dy, float dz) {
            currentTranslationMatrix.Translate (dx, dy, dz);
        }

        /// <summary>
        /// 	Move to the specified position.
        /// </summary>
        /// <param name='vertex'>
        /// 	the new position.
        /// </param>
        public virtual void MoveTo (Vertex vertex) {
            // For example, if the parent's world transform is a pure translation by (5,0,0),
            // MoveTo(7,0,0) stores a local translation of (2,0,0).
            vertex.Transform (Matrix44.Inverse (parent.WorldTransformMatrix)); // the position in the parent's coordinates
            currentTranslationMatrix = Matrix44.Translation (vertex.x, vertex.y, vertex.z);
        }



        /// <summary>
        /// Move to the specified position.
        /// </summary>
        /// <param name='x'>
        /// X position
        /// </param>
        /// <param name='y'>
        /// Y position
        /// </param>
        /// <param name='z'>
        /// Z position
        /// </param>
        public virtual void MoveTo (float x, float y, float z) {
            MoveTo (new Vertex (x, y, z));
        }

        public virtual void ResetPosition () {
            currentTranslationMatrix = Matrix44.Identity;
        }

        /// <summary>
        /// Translate the object, using it's rotation as an offset.
        /// Example: If the object was rotated by 90 degrees, then instructed
        /// toDirectionally move 2f units to the left, this method would actually move the
        /// object by 2f to the <b>right</b>, because that is possibly the object's <b>desired</b>
        /// translational direction.
        /// </summary>
        /// <param name='vertex'>
        /// Vertex.
        /// </param>
        public virtual void DirectionnalTranslate (Vertex vertex) {
            // Uses only this object's own rotation, not the rotation of its ancestors.
            vertex.Transform (currentRotationMatrix);
            Translate (vertex);
        }

        /// <summary>
        /// Directionals the translate.
        /// </summary>
        /// <param name='dX'>
        /// D x.
        /// </param>
        /// <param name='dY'>
        /// D y.
        /// </param>
        /// <param name='dZ'>
        /// D z.
        /// </param>
        public virtual void DirectionnalTranslate (float dX, float dY, float dZ) {
            DirectionnalTranslate (new Vertex (dX, dY, dZ));
        }

        /// <summary>
        /// 	Rotate this object in 3d space given three parameters
        /// 	roll, pitch and yaw (these parameters represent the rotation about
        /// 	the z-axis, x-axis and y-axis respectively); all of these parameters
        /// 	are in degrees.
        /// 	This Rotate() function has all of the advantages, as well as some unknown disadvantages,
        /// 	when compared to calling RotateX, RotateY, RotateZ seperately. (Odd results
        /// 	depending on which of the two you call first). Try it out!
        /// </summary>
        /// <param name="roll">
        /// 	How much to rotate about the z-axis.
        /// </param>
        /// <param name="pitch">
        /// 	How much to rotate about the x-axis
        /// </param>
        /// <param name="yaw">
        /// 	How much to rotate about the y-axis
        /// </param>
        public virtual void Rotate (float roll, float pitch, float yaw) {
            // Angles add up and the matrix is rebuilt from the totals, so two calls give the same
            // result as one call with the summed angles.
            rotationZ += roll;
            rotationX += pitch;
            rotationY += yaw;
            this.currentRotationMatrix = Matrix44.Rotation (rotationZ, rotationX, rotationY);
            // Reported in X, Y, Z order, which is not the order of the parameters.
            OnRotated (pitch, yaw, roll);
        }

        /// <summary>
        /// 	Convenience method for calling Rotate with just a rotation
        /// 	about X.
        /// </summary>
        /// <param name="degrees">
        /// 	How much to rotate about the x-axis.
        /// </param>
        /// <remarks>
        /// 	It's probably prudent to calll Rotate(), as it seems to work
        /// 	more reliably.
        /// </remarks>
        public virtual void RotateX (float degrees) {
            rotationX += degrees;
            this.currentRotationMatrix = Matrix44.Rotation (rotationZ, rotationX, rotationY);
            OnRotated(degrees, 0, 0);
        }

        /// <summary>
        /// 	Convenience method for calling Rotate with just a rotation
        /// 	about Y.
        /// </summary>
        /// <param name="degrees">
        /// 	How much to rotate about the y-axis.
        /// </param>
        /// <remarks>
        /// 	It's probably prudent to calll Rotate(), as it seems to work
        /// 	more reliably.
        /// </remarks>
        public virtual void RotateY (float degrees) {
            rotationY += degrees;
            this.currentRotationMatrix = Matrix44.Rotation (rotationZ, rotationX, rotationY) ;
            OnRotated(0, degrees, 0);
        }

        /// <summary>
        /// 	Convenience method for calling Rotate with just a rotation
        /// 	about Z.
        /// </summary>
        /// <param name="degrees">
        /// 	How much to rotate about the z-axis.
        /// </param>
        /// <remarks>
        /// 	It's probably prudent to calll Rotate(), as it seems to work
        /// 	more reliably.
        /// </remarks>
        public virtual void RotateZ (float degrees) {
            rotationZ += degrees;
            this.currentRotationMatrix = Matrix44.Rotation (rotationZ, rotationX, rotationY);
            OnRotated(0, 0, degrees);
        }

        /// <summary>
        /// Rotates self in space by degrees about vector
        /// </summary>
        /// <param name='degrees'>
        /// Degrees to rotate.
        /// </param>
        /// <param name='vector'>
        /// Vector indicating axis of rotation
        /// </param>
        public virtual void RotateVector (float degrees, Vertex vector) {
            // Changes the matrix without touching the stored angles, so any later Rotate, RotateX,
            // RotateY or RotateZ rebuilds the matrix from the angles and this rotation is lost.
            currentRotationMatrix.RotateVector(degrees, vector);
        }

        public virtual void ResetRotation () {
            rotationX = 0;
            rotationY = 0;
            rotationZ = 0;
            // Clears the angles as well, so the next Rotate starts from zero.
            currentRotationMatrix = Matrix44.Identity;
        }

        /// <summary>
        /// 	Scales self by scaleFactor uniformly.
        /// </summary>
        /// <param name="scaleFactor">
        /// 	Scale factor.
        /// </param>
        public virtual void Scale (float scaleFactor) {
            currentScalingMatrix.Scale (scaleFactor);
            OnScaled (scaleFactor, scaleFactor, scaleFactor);
        }

        /// <summary>
        /// Scales this object along the X axis only.
        /// </summary>
        /// <param name='scaleFactor'>
        /// Scale factor.
        /// </param>
        public virtual void ScaleX (float scaleFactor) {
            currentScalingMatrix.ScaleX(scaleFactor);
            // Handlers get 0, not 1, for the axes that were left alone.
            OnScaled(scaleFactor, 0, 0);
        }

        /// <summary>
        /// Scales this object along the Y axis only.
        /// </summary>
        /// <param name='scaleFactor'>
        /// Scale factor.
        /// </param>
        public virtual void ScaleY (float scaleFactor) {
            currentScalingMatrix.ScaleY(scaleFactor);
            OnScaled(0, scaleFactor, 0);
        }

        /// <summary>
        /// Scales this object along the Z axis only.
        /// </summary>
        /// <param name='scaleFactor'>
        /// Scale factor.
        /// </param>
        public virtual void ScaleZ (float scaleFactor) {
            currentScalingMatrix.ScaleZ(scaleFactor);
            OnScaled(0, 0, scaleFactor);
        }

        /// <summary>
        /// Scales the vector pecified, accepting the X value of the vector as
        /// the X scale factor, the Y value of the vector as the Y scale factor,
        /// and the Z value of the vector as the Z scale factor.
        /// </summary>
        /// <param name='v'>
        /// Vertex
        /// </param>
        public virtual void ScaleVector (Vertex v) {
            currentScalingMatrix.ScaleVector(v);
            OnScaled(v.x, v.y, v.z);
        }

        public virtual void ResetScaling () {
            currentScalingMatrix = Matrix44.Identity;
        }

        public virtual void Target (Vertex target) {
        }

        public void Draw (Camera camera) {
            // Drawing is raised inside the monitor, just before DrawSelf.
            if(Monitor.TryEnter(this, OBJECT_DRAW_TIMEOUT_MS)) {
                try {
                    OnDrawing(camera);
                    DrawSelf (camera);
                } finally {
                    Monitor.Exit(this);
                }
            }
        }
        /// <summary>
        /// Blocks until the monitor is free and always returns true; Unlock must be called from the
        /// same thread.
        /// </summary>
        public bool Lock() {
            Monitor.Enter(this);
            OnLocked(true);
            return true;
        }
        public bool Lock(int msTimeout) {
            // On timeout it returns false and Locked is not raised.
            if(Monitor.TryEnter(this, msTimeout)) {
                OnLocked(true);
                return true;
            }
            else return false;
        }
        public void Unlock() {
            // Locked is not raised on unlock; Monitor.Exit throws if the calling thread does not
            // hold the monitor.
            Monitor.Exit(this);
        }

        public virtual void OnTranslated (Vertex translation) {
            if (Translated != null)
                Translated.Invoke (this, translation);
        }

        public virtual void OnRotated (float rX, float rY, float rZ) {
            if (Rotated != null)
                Rotated.Invoke (this, rX, rY, rZ);
        }

        public virtual void OnScaled (float sX, float sY, float sZ) {
            if (Scaled != null)
                Scaled.Invoke (this, sX, sY, sZ);
        }

        public virtual void OnPointedAt (Vertex target) {
            if (PointedAt != null)
                PointedAt.Invoke (this, target);
        }

        public virtual void OnVisibilityChanged() {
            if (VisibilityChanged != null)
                VisibilityChanged(this);
        }
        public virtual void OnLightingChanged() {
            if (LightingChanged != null)
                LightingChanged(this);
        }
        public virtual void OnCullModeChanged() {
            if (CullModeChanged != null)
                CullModeChanged(this);
        }
        public virtual void OnProjectionChanged() {
            if (ProjectionChanged != null)
                ProjectionChanged(this);
        }
        public virtual void OnFillModeChanged() {
            if (FillModeChanged != null)
                FillModeChanged(this);
        }
        public virtual void OnParentChanged() {
            if (ParentChanged != null)
                ParentChanged(this);
        }
        public virtual void OnChildrenChanged() {
            if (ChildrenChanged != null)
                ChildrenChanged(this);
        }
        public virtual void OnDrawing (Camera camera) {
            if (Drawing != null)
                Drawing.Invoke (this, camera);
        }

        public virtual void OnLocked(bool locked) {
            if (Locked != null)
                Locked(this, locked);
        }

        private void OnDisposing() {
            if (Disposing != null)
                Disposing(this, null);
        }

        protected virtual void OnRetiring() {
            if (Retiring != null)
                Retiring(this, null);
        }
    }
}
