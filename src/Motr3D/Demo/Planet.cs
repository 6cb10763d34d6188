/*
 * Builds an orbiting body: an inner orbit node pushed out along Z by distance carries a sphere and
 * a label. A System.Threading.Timer tick every 25 ms spins the sphere about its own Y axis by
 * rotation and turns the whole Planet about Y by period / 2, which swings the orbit around the
 * parent's origin. Ticks run on thread pool threads, not the UI thread.
 */
using System;
using System.Drawing;
using Motr3D.Primitives;
using Motr3D.Prebuilt;
using System.Threading;

namespace Motr3D.Demo
{
    public class Planet : Reference
    {
        private const int ROTATION_INTERVAL_MS = 25;
        private Timer timer;
        private long lastRotation;
        private Text2D label;
        private Reference orbit;
        private Sphere planet;
        private float rotation;
        private float period;

        public Planet(string name, Color color, float radius, float inclination, float rotation, float distance, float period)
        {
            lastRotation = DateTime.Now.Ticks;

            orbit = new Reference();
            planet = new Sphere(radius, 20, 20);
            planet.Color = color;
            timer = new Timer(DoRotation);
            this.rotation = rotation;
            // Due time 0 runs the first tick at once, then one every ROTATION_INTERVAL_MS; the
            // field keeps the timer referenced.
            timer.Change(0, ROTATION_INTERVAL_MS);

            label = new Text2D(name, "Arial", 8);
            label.Scale(.2f);
            label.Color = color;
            label.Translate(0, radius + 6, 0);

            planet.RotateZ(inclination);
            this.period = period;

            orbit.Translate(0, 0, distance);
            orbit.AddChildren(new Object3D[]{planet, label});
            this.AddChildren(new Object3D[] { orbit});
        }

        public Visibility ShowLabel
        {
            get { return label.Visibility; }
            set { label.Visibility = value; }
        }

        public override bool ShowAxes
        {
            get { return planet.ShowAxes; }
            set { planet.ShowAxes = value; }
        }

        /// <summary>
        /// Children go on the orbit node, so they travel around with the planet but take neither
        /// the sphere's spin nor its tilt.
        /// </summary>
        public virtual void AddChildToPlanet(Object3D child)
        {
            orbit.AddChild(child);
        }

        private void DoRotation(Object state)
        {
            planet.RotateY(this.rotation);
            RotateY(period / 2);
            lastRotation = DateTime.Now.Ticks;
        }
    }
}
