/*
 * Turns accelerometer readings into a stream of moving / not-moving signals. Start registers this
 * listener at game rate and Stop unregisters it. Each reading's change in acceleration magnitude
 * is added to a decaying total, and OnMotion reports whether that total exceeds the detection
 * limit. ReInit swaps the decay factor and limit while the listener runs.
 */
using System;

using Android.App;
using Android.Hardware;
using Android.OS;
using Android.Runtime;

using Android.Content;
using HealthBattery.Core.Services.Interfaces;

namespace HealthBattery.Droid.Services
{
    public class MovementDetector: Java.Lang.Object, IMovementDetector, ISensorEventListener
    {
        public const double DEFAULT_ACCEL_REDUCE_SPEED = 0.9;
        public const double DEFAULT_ACCEL_DETECTION_LIMIT = 3;

        private double ACCEL_UPDATE_INTERVAL = 0.1;
        private double GRAVITY_EARTH = 9.80665;

        private double ACCEL_REDUCE_SPEED;
        private double ACCEL_DETECTION_LIMIT;

        /// <summary>
        /// Running total of magnitude changes, scaled by the decay factor on each reading.
        /// </summary>
        private double accel;
        /// <summary>
        /// Magnitude of the previous reading; it starts at 0, so the first reading counts as a jump
        /// of about 9.8 at rest.
        /// </summary>
        private double accelCurrent;

        private SensorManager _sensorManager;
        private Context _context;

        public event EventHandler<bool> OnMotion;

        public MovementDetector()
        {
            ACCEL_REDUCE_SPEED = DEFAULT_ACCEL_REDUCE_SPEED;
            ACCEL_DETECTION_LIMIT = DEFAULT_ACCEL_DETECTION_LIMIT;

            _context = Android.App.Application.Context;
            // Start and Stop do nothing if this service is unavailable.
            _sensorManager = (SensorManager)_context.GetSystemService(Android.Content.Context.SensorService);

        }

        public void Start() {
            if (_sensorManager != null)
            {
                _sensorManager.RegisterListener(this, _sensorManager.GetDefaultSensor(SensorType.Accelerometer), SensorDelay.Game);
            }
        }

        public void Stop() {
            if (_sensorManager != null)
            {
                _sensorManager.UnregisterListener(this);
            }
        }

        public void OnSensorChanged(SensorEvent e)
        {
            double x = e.Values[0];
            double y = e.Values[1];
            double z = e.Values[2];

            double lastAccel = accelCurrent;
            accelCurrent = Math.Sqrt((x * x + y * y + z * z));
            
            double delta = accelCurrent - lastAccel;
            // With decay 0.9 and limit 3, a total of 2 plus a change of 1.5 gives 3.3, which
            // reports true; a following change of 0 gives 2.97, which reports false.
            accel = ((accel * ACCEL_REDUCE_SPEED) + delta);
            if (accel > ACCEL_DETECTION_LIMIT)
            {
                // Raised on every reading without a null check, so a handler must be attached
                // before Start.
                OnMotion(this, true);
            }
            else
            {
                OnMotion(this, false);
            }
        }

        /// <summary>
        /// The new values apply from the next reading; the accumulated total is kept.
        /// </summary>
        public void ReInit(double ReduceSpeed, double DetectionLimit) {
            ACCEL_REDUCE_SPEED = ReduceSpeed;
            ACCEL_DETECTION_LIMIT = DetectionLimit;
        }

        public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
        {
        }

    }
}
