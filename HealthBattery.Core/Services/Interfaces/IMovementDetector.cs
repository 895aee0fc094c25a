/*
 * Motion detector contract that raises a boolean motion event and can be reinitialised with a
 * reduce speed and a detection limit.
 */
using System;

namespace HealthBattery.Core.Services.Interfaces
{
	public interface IMovementDetector
	{
		event EventHandler<bool> OnMotion;

		void Start ();

		void Stop();

		void ReInit(double ReduceSpeed, double DetectionLimit);
	}
}
