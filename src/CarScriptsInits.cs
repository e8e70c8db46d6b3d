/*
 * An empty component whose RequireComponent attributes make Unity add the listed car scripts to
 * its GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(CarDeclinationPhysics), typeof(CarInfo), typeof(CarControllerMove))]
[RequireComponent(typeof(CarSteeringController), typeof(CarSwipeController), typeof(ControllerSwitcher))]
[RequireComponent(typeof(CarAxisInitializer), typeof(CarCollideHandler), typeof(ControllerSwitcher))]
[RequireComponent(typeof(CarVisualRotateWheelsControllers))]
public class CarScriptsInits : MonoBehaviour {

}
