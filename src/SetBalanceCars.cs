/*
 * Marks the first three cars in the game state as purchased, sets their upgrade levels to 0, 4 and
 * 8 respectively, tags their names with the device name, then saves the state through the
 * archiver.
 */
using UnityEngine;

public class SetBalanceCars : MonoBehaviour
{

	#region Fields

	[SerializeField] private GameState _gameState;
	[SerializeField] private GameStateArchiver _gameStateArchiver;

	#endregion

	#region Methods

	public void SetBalancingCars()
	{
		// Indexes 0 to 2 must exist in CarProperties or this throws.
		var hybridCar = _gameState.CarProperties[0];
		hybridCar.IsPurchased = true;
		hybridCar.Suspension.Current = 0;
		hybridCar.Tires.Current = 0;
		hybridCar.Acceleration.Current = 0;
		hybridCar.Chassis.Current = 0;
		hybridCar.Name = "*balancing* " + SystemInfo.deviceName + " [hybridname]";

		var threeWheelerCar = _gameState.CarProperties[1];
		threeWheelerCar.IsPurchased = true;
		threeWheelerCar.Suspension.Current = 4;
		threeWheelerCar.Tires.Current = 4;
		threeWheelerCar.Acceleration.Current = 4;
		threeWheelerCar.Chassis.Current = 4;
		threeWheelerCar.Name = "*balancing* " + SystemInfo.deviceName + " [threewheelsname]";

		var pickupCar = _gameState.CarProperties[2];
		pickupCar.IsPurchased = true;
		pickupCar.Suspension.Current = 8;
		pickupCar.Tires.Current = 8;
		pickupCar.Acceleration.Current = 8;
		pickupCar.Chassis.Current = 8;
		pickupCar.Name = "*balancing* " + SystemInfo.deviceName + " [pickupname]";

		// Saving happens once, after all three cars are changed.
		_gameStateArchiver.Save();
	}

	#endregion
}
