/// <summary>
/// Which wheels a car drives: the front pair, the rear pair or all four.
/// </summary>
internal enum CarDriveType
{
    FrontWheelDrive,
    RearWheelDrive,
    FourWheelDrive
}
