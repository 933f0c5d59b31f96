/// <summary>
/// Base for modes of the slave strategy, binding a state enum to the slave mode type. Its static
/// factory builds Normal with priority 0 and Hitted with priority 1, and returns null for any other
/// type.
/// </summary>
public abstract class ZGDfiActorModeSlave<TEnumState>
	: ZGDfiActorMode<TEnumState, ZGDfiActorStrategySlave.ModeType>
	where TEnumState : struct, System.IComparable {

	public ZGDfiActorModeSlave(ZGDfiActorStrategySlave.ModeType type, int priority, ZGDfiActorStrategySlave strategy)
		:base(type, priority, strategy) {}

	// ----------------------------------------
	// public
	// ----------------------------------------
	public static ZGDfiIActorMode<ZGDfiActorStrategySlave.ModeType> CreateMode(ZGDfiActorStrategySlave.ModeType type, ZGDfiActorStrategySlave strategy) {
		ZGDfiIActorMode<ZGDfiActorStrategySlave.ModeType> mode = null;
		switch (type) {
		case ZGDfiActorStrategySlave.ModeType.Normal:	mode = new ZGDfiActorModeSlaveNormal(type, 0, strategy); 	break;
		case ZGDfiActorStrategySlave.ModeType.Hitted:	mode = new ZGDfiActorModeSlaveHitted(type, 1, strategy); 	break;
		default:
			break;
		}
		
		return mode;
	}
}
