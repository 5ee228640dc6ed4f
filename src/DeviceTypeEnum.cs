/*
 * Names the screen types that deviceOptimizer.deviceType holds as ints.
 */
public static class DeviceTypeEnum {
    //4:3, height to width between 0.7 and 0.8
    public const int Tablet = 1;
}
