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
		var acCar = _gameState.CarProperties[0];
		acCar.IsPurchased = true;
		acCar.Suspension.Current = 0;
		acCar.Tires.Current = 0;
		acCar.Acceleration.Current = 0;
		acCar.Chassis.Current = 0;
		acCar.Name = "*balancing* " + SystemInfo.deviceName + " [hybridname]";

		var dcCar = _gameState.CarProperties[1];
		dcCar.IsPurchased = true;
		dcCar.Suspension.Current = 4;
		dcCar.Tires.Current = 4;
		dcCar.Acceleration.Current = 4;
		dcCar.Chassis.Current = 4;
		dcCar.Name = "*balancing* " + SystemInfo.deviceName + " [threewheelsname]";

		var bcCar = _gameState.CarProperties[2];
		bcCar.IsPurchased = true;
		bcCar.Suspension.Current = 8;
		bcCar.Tires.Current = 8;
		bcCar.Acceleration.Current = 8;
		bcCar.Chassis.Current = 8;
		bcCar.Name = "*balancing* " + SystemInfo.deviceName + " [pickupname]";

		_gameStateArchiver.Save();
	}

	#endregion
}
