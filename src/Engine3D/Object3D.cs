using System;
using System.Threading;
using System.Drawing;
using System.Collections.Generic;
using Engine3D.Primitives;

namespace Engine3D
{
    /// <summary>
    ///     Abstract class defining all members of a 3D object. Object3D can not be instanciated and all Object3D should inherits from it.
    /// </summary>
    public abstract class Object3D : IDisposable
    {
        /// <summary>
        ///     Maximum milliseconds for Object3Ds to be drawn using Object3D.Draw().
        /// </summary>
        public const int OBJECT_DRAW_TIMEOUT_MS = 500;

        #region attributes
        //  Object3D language attributes
        protected string    name                    = "Object 3D";
        /// <summary>
        /// Set only by the explicit Dispose path.
        /// </summary>
        protected bool      disposed                = false; 
        protected object    tag;
        
        //  Object3D tree attributes
        protected static God        god                 = new God();
        protected List<Object3D>    children            = new List<Object3D>();
        /// <summary>
        /// Every new object starts pointing at the shared god object; nothing here adds it to god's
        /// children list.
        /// </summary>
        protected Object3D          parent              = god;
        
        //  Graphic transforms attributes
        protected bool              doTransforms        = true;
        /// <summary>
        /// Read and written only through CurrentTransform; the World matrix properties do not use
        /// it.
        /// </summary>
        protected Matrix            currentTransform    = Matrix.Identity; 
        protected Matrix            currentWorldTransform = Matrix.Identity;
        protected bool              blockParent         = false;
        protected bool              showAxes            = false;
        /// <summary>
        /// Filled with three LineStrips while ShowAxes is on; turning it off disposes them but
        /// leaves the references here.
        /// </summary>
        protected LineStrip[]       axes                = new LineStrip[3];

        //  Object3D interface defaults options
        protected object            object3DLock        = new object();
        protected FillMode          fillMode            = FillMode.CURRENT;
        protected CullMode          cullMode            = CullMode.CURRENT;
        protected Lighting          lighting            = Lighting.CURRENT;
        protected Visibility        visibility          = Visibility.CURRENT;
        protected Projection        projection          = Projection.CURRENT;
        protected bool              locked              = false;

        //  test vars that would be set by object classes.
        protected float rotationX = 0;
        /// <summary>
        /// These angle totals are in degrees and never wrapped; the rotation matrix is rebuilt from
        /// them on each Rotate, RotateX, RotateY or RotateZ.
        /// </summary>
        protected float rotationY = 0;
        protected float rotationZ = 0;
        protected VertexStruct objectNormal = new VertexStruct(1,0,0);

        //  Object3D 3D attributes
        public Matrix currentRotationMatrix         = Matrix.Identity;
        public Matrix currentTranslationMatrix      = Matrix.Identity;
        public Matrix currentScalingMatrix          = Matrix.Identity;
        public Matrix currentLookAtMatrix           = Matrix.LookAtCamera( new VertexStruct( 0, 0, 0 ), new VertexStruct( 1, 0, 0 ));
        public Matrix currentTransformationMatrix   = Matrix.Identity; //all of the above

        #endregion attributes

        #region constructors
        /// <summary>
        ///     Creates a new Object3D.
        /// </summary>
        protected Object3D() { }
        #endregion constructors

        #region destructors
        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method 
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        /// <summary>
        ///     Destructor for the Object3D.
        /// </summary>
        ~Object3D()      
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        /// <summary>
        ///     Disposes the Object3D.
        /// </summary>
        public void Dispose() 
        {
            Dispose(true);
        }
        
        /// <summary>
        ///     Disposes the children of this Object3D, detaches it from its parent and fires the Disposed event.
        /// </summary>
        /// <param name="dispose">True when called from Dispose(), false when called from the finalizer.</param>
        protected virtual void Dispose(bool dispose)
        {
            // Only the explicit Dispose path does work; from the finalizer this does nothing, so
            // children and parent are left as they are.
            if(dispose)
            {
                // The while loop ends only because each child's Dispose calls its parent's
                // RemoveChild and so removes itself from this list; that re-enters this lock on
                // the same thread, which Monitor allows.
                lock(object3DLock)
                {
                    while(children.Count > 0) children[0].Dispose();

                    // RemoveChild also resets Parent to god, which raises ParentChanged before
                    // Disposed.
                    parent.RemoveChild(this);
                    GC.SuppressFinalize(this);
                    disposed = true;
                }

                // Raised after the lock is released, and only on the explicit Dispose path.
                if(Disposed != null) { Disposed(this, new EventArgs()); }
            }
        }
        #endregion destructors

        #region properties
        /// <summary>
        ///     Sets and clears the object name
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        ///     Sets and Gets the fill mode of this object. The fill mode can be any one 
        ///     of the  FillMode enum members.
        /// </summary>
        public virtual FillMode FillMode
        {
            get { return fillMode; }
            // Each of these setters raises its change event on every set, even when the value is
            // unchanged.
            set { fillMode = value; OnFillModeChanged(); }
        }

        /// <summary>
        ///     Sets and Gets the cull mode of this object. The cull mode can be any one 
        ///     of the  CullMode enum members.
        /// </summary>
        public virtual CullMode CullMode
        {
            get { return cullMode; }
            set { cullMode = value; OnCullModeChanged(); }
        }

        /// <summary>
        ///     Sets and Gets the lighting mode of this object. The lighting can be any one 
        ///     of the  Lighting enum members.
        /// </summary>
        public virtual Lighting Lighting
        {
            get { return lighting; }
            set { lighting = value; OnLightingChanged(); }
        }

        /// <summary>
        ///     Gets and Sets the visibility of the Object3D.
        /// </summary>
        public virtual Visibility Visibility
        {
            get { return visibility; }
            set { visibility = value; OnVisibilityChanged(); }
        }
        
        /// <summary>
        ///     Gets and Sets the projection of the Object3D.
        /// </summary>
        public virtual Projection Projection
        {
            get { return projection; }
            set { projection = value; OnProjectionChanged(); }
        }

        /// <summary>
        ///     Gets and Sets the parent of this Object3D. If you set the parent to null, it will be set for 
        ///     the object that is used by GUI3D to render everything: the "God" object.
        /// </summary>
        public virtual Object3D Parent
        {
            get { return parent; }
            set 
            {
                lock(object3DLock)
                {
                    // Setting Parent touches neither parent's children list; AddChild and
                    // RemoveChild keep both sides in step.
                    parent = value; if(value == null) parent = god; //if value is null use God as object
                    OnParentChanged();
                }
            }
        }
        
        /// <summary>
        ///     Gets and Sets the children of this Object3D.
        /// </summary>
        public virtual List<Object3D> Children
        { 
            get { return children; }
            // Replaces the list wholesale; objects in the old list keep this as their Parent, and
            // objects in the new one keep theirs.
            set { lock(object3DLock) { children = value; } }
        }

        /// <summary>
        ///     Gets the world translation matrix of the Object3D.
        /// </summary>
        public virtual Matrix WorldTranslationMatrix
        {
            // Walks every ancestor on each read, so cost grows with depth. Here and in the next
            // two properties the parent's matrix is on the left.
            get { return parent.WorldTranslationMatrix * currentTranslationMatrix; }
        }
        
        /// <summary>
        ///     Gets the world rotation matrix of the Object3D.
        /// </summary>
        public virtual Matrix WorldRotationMatrix
        {
            get { return parent.WorldRotationMatrix * currentRotationMatrix; }
        }

        /// <summary>
        ///     Gets the world scaling matrix of the Object3D.
        /// </summary>
        public virtual Matrix WorldScalingMatrix
        {
            get { return parent.WorldScalingMatrix * currentScalingMatrix; }
        }
        
        /// <summary>
        ///     Gets the world transform matrix of the Object3D.
        /// </summary>
        public virtual Matrix WorldTransformMatrix
        {
            // Local rotation, then scale, then translation, with the parent's world matrix last on
            // the right, the opposite side from the three properties above.
            get { return currentRotationMatrix
                       * currentScalingMatrix 
                       * currentTranslationMatrix 
                       * parent.WorldTransformMatrix     ; }
        }

        /// <summary>
        ///     Gets the position of the Object3D.
        /// </summary>
        public virtual VertexStruct PositionInWorld
        {
            // Transforms a new vertex by the world matrix. The setter only calls MoveTo, which
            // places the object in its parent's space, so reading back matches only when no
            // ancestor adds a transform.
            get { VertexStruct offset = new VertexStruct(); offset.Transform(WorldTransformMatrix); return offset; }
            set { MoveTo(value); }
        }

        /// <summary>
        ///     Gets or Sets the tag of this Object3D.
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        #endregion properties

        #region children_management

        /// <summary>
        ///     Adds an Object3D as a child of this Object3D.
        /// </summary>
        /// <param name="child">The Object3D to add as a child.</param>
        public virtual void AddChild(Object3D child)
        {
            // Detaches from the old parent first, since an object keeps one parent. The base
            // RemoveChild sets Parent to god and the line below sets it again, so ParentChanged
            // fires twice; adding an existing child moves it to the end of the list.
            child.Parent.RemoveChild(child); // an Object3D has one parent
            lock(object3DLock)
            {
                children.Add(child);
                child.Parent = this;
            }

            // Raised here and by RemoveChildren, but not by RemoveChild.
            OnChildrenChanged();
        }
        
        /// <summary>
        ///     Adds a number of objects as a child of this Object3D.
        /// </summary>
        /// <param name="children">An array of Object3Ds to add as children.</param>
        public virtual void AddChildren(params Object3D[] children)
        {
            lock(object3DLock)
            {
                // Each AddChild re-enters this lock on the same thread and raises ChildrenChanged
                // once per child; an empty array changes nothing.
                for(int i = 0; i < children.Length; i++) { AddChild(children[i]); }
            }
        }

        /// <summary>
        ///     Adds a List of Object3Ds as a child of this Object3D.
        /// </summary>
        /// <param name="children">A StructList of Object3Ds to add as children.</param>
        public virtual void AddChildren(List<Object3D> children)
        {
            lock(object3DLock)
            {
                foreach(Object3D o3d in children)
                {
                    AddChild(o3d);
                }
            }
        }

        /// <summary>
        ///     Removes an Object3D from this Object3D.
        /// </summary>
        /// <param name="child">The Object3D to remove.</param>
        public virtual void RemoveChild(Object3D child)
        {
            lock(object3DLock)
            {
                // Removing an object that is not a child leaves the list as is but still sets its
                // Parent to god.
                children.Remove(child);
                child.Parent = god;
            }
        }

        /// <summary>
        ///     Removes all children from this Object3D.
        /// </summary>
        public virtual void RemoveChildren()
        {
            lock(object3DLock)
            {
                foreach(Object3D o3d in children) 
                {
                    // Raises each child's ParentChanged while this lock is held; ChildrenChanged
                    // follows once, after release.
                    o3d.Parent = god;
                }

                children.Clear();
            }

            OnChildrenChanged();
        }
        #endregion children_management


        #region transforms
        /// <summary>
        ///     Prevents the Object3D from inheriting X3D gui transforms from parents.
        /// </summary>
        public virtual bool BlockParent
        {
            get { return blockParent; }
            set { blockParent = value; }
        }

        /// <summary>
        ///     Gets and sets the current translation matrix of the Object3D.
        /// </summary>
        public virtual Matrix CurrentTransform
        {
            get { return currentTransform; }
            set { currentTransform = value; }
        }

        /// <summary>
        ///     toggle showing item a.u.t.o.m.a.t.i.c.a.l.l.y
        /// </summary>
        public virtual bool ShowAxes
        {
            get { return showAxes; }
            set{
                /*
                 * Turn on the axis guide functionality:
                */
                if(value == true)
                {
                    // do nothing if its already on
                    if(showAxes) return;

                    // set X+ pointer
                    Text2D xdesignator = new Text2D("X+");
                    xdesignator.Color = Color.Green;
                    axes[0] = new LineStrip( new float[2]{0f, 5f}, new float[2], new float[2] );
                    axes[0].Color = Color.Green;
                    axes[0].AddChild(xdesignator);
                    xdesignator.Scale(.1f);
                    xdesignator.Translate(4f,2f,0f);
                    // AddChild makes each axis a child, so disposing this object disposes the axes
                    // too.
                    AddChild(axes[0]);

                    // set Y+ pointer
                    Text2D ydesignator = new Text2D("Y+");
                    ydesignator.Color = Color.Blue;
                    axes[1] = new LineStrip( new float[2], new float[2]{ 0, 5}, new float[2] );
                    axes[1].Color = Color.Blue;
                    axes[1].AddChild(ydesignator);
                    ydesignator.Scale(.1f);
                    ydesignator.Translate(.5f,5f,0f);
                    AddChild(axes[1]);

                    // set Z+ pointer
                    Text2D zdesignator = new Text2D("Z+");
                    zdesignator.Color = Color.Red;
                    axes[2] = new LineStrip( new float[2], new float[2], new float[2]{ 0, 5 } );
                    axes[2].Color = Color.Red;
                    axes[2].AddChild(zdesignator);
                    zdesignator.Scale(.1f);
                    zdesignator.Translate(1f,1f,5f);
                    AddChild(axes[2]);

                    // Set only after all three axes are attached; a second true does nothing.
                    showAxes = true;
                }
                /*
                 * Turn OFF the awesome sauce
                */
                else
                {
                    //do nothing if its off already
                    if(!showAxes) return;

                    // get rid of all the axes
                    axes[0].Dispose();
                    axes[1].Dispose();
                    axes[2].Dispose();

                    // Each Dispose above removed its axis from children through RemoveChild; new
                    // strips replace these when turned on again.
                    showAxes = false;
                }
            }
        }

        /// <summary>
        ///     Translates an Object3D by a blitz (this is equivalent to blitz3d MoveEntity command) in its own coordinates system.
        /// </summary>
        /// <param name="vertex">The translation vertex.</param>
        public virtual void Translate(VertexStruct vertex)
        {
            // Pre-multiplies, so offsets add up: Translate(1,0,0) twice leaves a bottom row of
            // (2,0,0,1). No Translated event is raised.
            currentTranslationMatrix.Translate(vertex.x,vertex.y,vertex.z);
        }

        /// <summary>
        ///     Translates an Object3D by a blitz (this is equivalent to blitz3d MoveEntity command) in its own coordinates system.
        /// </summary>
        /// <param name="dx">The offset on the X axis.</param>
        /// <param name="dy">The offset on the Y axis.</param>
        /// <param name="dz">The offset on the Z axis.</param>
        public virtual void Translate(float dx, float dy, float dz)
        {
            currentTranslationMatrix.Translate(dx,dy,dz);
        }


        /// <summary>
        ///     Moves to a particular vertex in an objects parent's coordinates system (this is equivalent to blitz3d PositionEntity command).
        /// </summary>
        /// <param name="vertex">The translation vertex.</param>
        public virtual void MoveTo(VertexStruct vertex)
        {
            // Replaces the offset instead of adding to it; rotation and scaling are untouched.
            currentTranslationMatrix = Matrix.Translation(vertex.x, vertex.y, vertex.z);
        }

        /// <summary>
        ///     Moves to a particular vertex in an objects parent's coordinates system (this is equivalent to blitz3d PositionEntity command).
        /// </summary>
        /// <param name="x">The offset on the X axis.</param>
        /// <param name="y">The offset on the Y axis.</param>
        /// <param name="z">The offset on the Z axis.</param>
        public virtual void MoveTo(float x, float y, float z)
        {
            currentTranslationMatrix = Matrix.Translation(x, y, z);
        }

        /// <summary>
        ///     Resets the current position to 0.
        /// </summary>
        public virtual void ResetPosition()
        {
            currentTranslationMatrix = Matrix.Identity;
        }
        

        /// <summary>
        ///     Translates the Object3D using its own world coordinates system (this is equivalent to blitz3d TranslateEntity).
        /// </summary>
        /// <param name="vertex">The translation vertex.</param>
        public virtual void DirectionnalTranslate(VertexStruct vertex)
        {
            VertexStruct v = vertex;
            // Only this object's own rotation is applied to the offset; the parents' rotations are
            // not.
            v.Transform(currentRotationMatrix);
            Translate(v);
        }

        /// <summary>
        ///     Translates the Object3D using its own world coordinates system (this is equivalent to blitz3d TranslateEntity).
        /// </summary>
        /// <param name="dX">The offset on the X axis.</param>
        /// <param name="dY">The offset on the Y axis.</param>
        /// <param name="dZ">The offset on the Z axis.</param>
        public virtual void DirectionnalTranslate(float dX, float dY, float dZ)
        {
            DirectionnalTranslate(new VertexStruct( dX, dY, dZ ));
        }

        /// <summary>
        /// Pitch/roll/yaw
        /// </summary>
        /// <param name="roll"></param>
        /// <param name="pitch"></param>
        /// <param name="yaw"></param>
        public virtual void Rotate(float roll, float pitch, float yaw)
        {
            rotationZ += roll;
            rotationX += pitch;
            rotationY += yaw;
            // Rotation takes (roll, pitch, yaw), which maps to Z, X, Y here; the event gets the
            // increments in X, Y, Z order.
            currentRotationMatrix = Matrix.Rotation(rotationZ,rotationX,rotationY);
            OnRotated(pitch, yaw, roll);
        }

        /// <summary>
        /// Pitch
        /// </summary>
        /// <param name="degrees"></param>
        public virtual void RotateX(float degrees)
        {
            rotationX += degrees;
            currentRotationMatrix = Matrix.Rotation(rotationZ,rotationX,rotationY);
            // The event carries the increment, not the new total.
            OnRotated(degrees, 0, 0);
        }

        /// <summary>
        /// Yaw
        /// </summary>
        /// <param name="degrees"></param>
        public virtual void RotateY(float degrees)
        {
            rotationY += degrees;
            currentRotationMatrix = Matrix.Rotation(rotationZ,rotationX,rotationY);
            OnRotated(0, degrees, 0);
        }

        /// <summary>
        /// Roll
        /// </summary>
        /// <param name="degrees"></param>
        public virtual void RotateZ(float degrees)
        {
            rotationZ += degrees;
            currentRotationMatrix = Matrix.Rotation(rotationZ,rotationX,rotationY);
            OnRotated(0, 0, degrees);
        }

        /// <summary>
        /// Rotate an arbitrary number of degrees around an arbitrary vector
        /// </summary>
        /// <param name="degrees">Degrees to rotate. ccw</param>
        /// <param name="vector">vector defining axis of rotation</param>
        public virtual void RotateVector(float degrees, VertexStruct vector)
        {
            // Changes only the matrix: the angle totals stay as they were and no Rotated event
            // fires, so the next Rotate or RotateX/Y/Z rebuilds the matrix and drops this
            // rotation.
            currentRotationMatrix.RotateVector(degrees,vector);
        }

        /// <summary>
        ///     Resets rotation.
        /// </summary>
        public virtual void ResetRotation()
        {
            // The totals must be cleared too; otherwise the next RotateX would rebuild the old
            // orientation.
            rotationX = 0;
            rotationY = 0;
            rotationZ = 0;
            currentRotationMatrix = Matrix.Identity;
        }

        /// <summary>
        ///     Scales an Object3D in all directions.
        /// </summary>
        /// <param name="scaleFactor">The scaling factor apply to Object3D (1.0f stands for the original size).</param>
        public virtual void Scale(float scaleFactor)
        {
            // Scaling compounds, so Scale(2) twice gives a factor of 4. A factor of 0 cannot be
            // undone except by ResetScaling.
            currentScalingMatrix.Scale(scaleFactor);
            OnScaled(scaleFactor, scaleFactor, scaleFactor);
        }

        /// <summary>
        ///     Horizontal scale.
        /// </summary>
        /// <param name="scaleFactor"></param>
        public virtual void ScaleX(float scaleFactor)
        {
            currentScalingMatrix.ScaleX(scaleFactor);
            // Unchanged axes are reported as 0, not 1, so handlers must not read 0 as a collapsed
            // axis.
            OnScaled(scaleFactor, 0, 0);
        }

        /// <summary>
        ///     Vertical scale.
        /// </summary>
        /// <param name="scaleFactor"></param>
        public virtual void ScaleY(float scaleFactor)
        {
            currentScalingMatrix.ScaleY(scaleFactor);
            OnScaled(0, scaleFactor, 0);
        }

        /// <summary>
        ///     Depth scale.
        /// </summary>
        /// <param name="scaleFactor"></param>
        public virtual void ScaleZ(float scaleFactor)
        {
            currentScalingMatrix.ScaleZ(scaleFactor);
            OnScaled(0, 0, scaleFactor);
        }

        /// <summary>
        ///     Scales X, Y, and Z independently.
        /// </summary>
        /// <param name="v"></param>
        public virtual void ScaleVector(VertexStruct v)
        {
            currentScalingMatrix.ScaleVector(v);
            OnScaled(v.x, v.y, v.z);
        }

        /// <summary>
        ///     Resets scaling.
        /// </summary>
        public virtual void ResetScaling()
        {
            // Raises no Scaled event.
            currentScalingMatrix = Matrix.Identity;
        }

        /// <summary>
        ///     Points object at target vertex
        /// </summary>
        /// <param name="target">target VertexStruct</param>
        public virtual void Target(VertexStruct target)
        {
        }

        #endregion transforms

        #region 3D
        
        /// <summary>
        ///     Invoked when the Object3D has to draw itself.
        /// </summary>
        /// <param name="camera">camera we are drawing with to decide what to draw.</param>
        protected abstract void DrawSelf(Camera camera);
        
        
        /// <summary>
        ///     Draw the Object3D and all its children.
        /// </summary>
        /// <param name="camera">camera with which to draw and make draw decisions.</param>
        public void Draw(Camera camera)
        {   
            //  if we have not timed out
            if(Monitor.TryEnter(this, OBJECT_DRAW_TIMEOUT_MS)) 
            {
                // Draw locks this instance, not object3DLock, so a thread holding Lock() blocks
                // drawing; after 500 ms the object is skipped for this call without notice.
                OnDrawing(camera);
                DrawSelf(camera);
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Lock the Object3D until its children are done drawing / moving / etc etc.
        /// </summary>
        /// <returns></returns>
        public bool Lock()
        {
            // Waits without limit. Monitor is re-entrant, so each Lock needs its own Unlock from
            // the same thread.
            Monitor.Enter(this);//    start locking process
            OnLocked(true);//         fire locked event
            return true;
        }

        /// <summary>
        /// Lock the Object3D or time out.
        /// </summary>
        /// <param name="msTimeout">Milliseconds to wait before timing out.</param>
        /// <returns></returns>
        public bool Lock(int msTimeout)
        {
            // On timeout this returns false and raises no Locked event.
            if(Monitor.TryEnter(this, msTimeout)) {//    try to lock and time out
                OnLocked(true);//  fire locked event
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Remove lock on Object3D and all children.
        /// </summary>
        public void Unlock()
        {
            // Throws SynchronizationLockException if the calling thread does not hold the lock;
            // raises no Locked(false) event.
            Monitor.Exit(this); //    stop lock.
        }
        #endregion 3D

        #region events
        public event EventHandler               Disposed;
        public event TranslatedEventHandler     Translated;
        public event RotatedEventHandler        Rotated;
        public event ScaledEventHandler         Scaled;
        public event PointedAtEventHandler      PointedAt;
        public event Object3DEventHandler       VisibilityChanged;
        public event Object3DEventHandler       LightingChanged;
        public event Object3DEventHandler       CullModeChanged;
        public event Object3DEventHandler       FillModeChanged;
        public event Object3DEventHandler       ProjectionChanged;
        public event Object3DEventHandler       ParentChanged;
        public event Object3DEventHandler       ChildrenChanged;
        public event DrawingEventHandler        Drawing;
        public event Object3DLockEventHandler   Locked;

        /// <summary>
        ///     Invoked when the object has been translated.
        /// </summary>
        /// <param name="translation">A vertex containing the translation status.</param>
        public virtual void OnTranslated(VertexStruct translation)
        { if( Translated != null) { Translated(this, translation); } }
        
        /// <summary>
        ///     Invoked when the object has been scaled.
        /// </summary>
        /// <param name="sX">The scaling factor on the X axis.</param>
        /// <param name="sY">The scaling factor on the Y axis.</param>
        /// <param name="sZ">The scaling factor on the Z axis.</param>
        public virtual void OnScaled(float sX, float sY, float sZ)
        { if(Scaled != null) { Scaled(this, sX, sY, sZ); } }

        /// <summary>
        ///     Invoked when the object has been rotated.
        /// </summary>
        public virtual void OnRotated(float rX, float rY, float rZ)
        {
            if(Rotated != null) { Rotated(this, rX, rY, rZ); }
        }

        /// <summary>
        ///     Invoked when the object has been aimed at something.
        /// </summary>
        public virtual void OnPointedAt(VertexStruct target)
        {
            if(PointedAt != null) { PointedAt(this, target); }
        }


        /// <summary>
        ///     Invoked when Visibility has changed.
        /// </summary>
        public virtual void OnVisibilityChanged()
        { if(VisibilityChanged != null) { VisibilityChanged(this); } }
        
        /// <summary>
        ///     Invoked when Lighting has changed.
        /// </summary>
        public virtual void OnLightingChanged()
        { if(LightingChanged != null) { LightingChanged(this); } }
        
        /// <summary>
        ///     Invoked when CullMode has changed.
        /// </summary>
        public virtual void OnCullModeChanged()
        { if(CullModeChanged != null) { CullModeChanged(this); } }
        
        /// <summary>
        ///     Invoked when Projection has changed.
        /// </summary>
        public virtual void OnProjectionChanged()
        { if(ProjectionChanged != null) { ProjectionChanged(this); } }
        
        /// <summary>
        ///     Invoked when FillMode has changed.
        /// </summary>
        public virtual void OnFillModeChanged()
        { if(FillModeChanged != null) { FillModeChanged(this); } }

        /// <summary>
        ///     Invoked when Parent has changed.
        /// </summary>
        public virtual void OnParentChanged()
        { if(ParentChanged != null) { ParentChanged(this); } }

        /// <summary>
        ///     Invoked when Children have changed.
        /// </summary>
        public virtual void OnChildrenChanged()
        { if(ChildrenChanged != null) { ChildrenChanged(this); } }



        /// <summary>
        ///     Invoked when Object is being drawn.
        /// </summary>
        public virtual void OnDrawing(Camera camera)
        { if(Drawing != null) { Drawing(this, camera); } }

        /// <summary>
        ///     Invoked when an Object is locked or unlocked
        /// </summary>
        /// <param name="locked"></param>
        public virtual void OnLocked(bool locked)
        { if(Locked != null) { Locked(this, locked); } }
        #endregion events
    }
}
