/*
 * Easing curve names: Linear, then seven families (Power, Back, Sine, Expo, Circ, Elastic,
 * Bounce), each with In, Out, InOut and OutIn. Values count from zero in declared order, 0 to 28.
 */
namespace JalriNor.Logic.Actions
{
	/// <summary>
	/// Represents the ease type.
	/// </summary>
	public enum ZEaseType
	{
		// Linear
        Linear,
    
		// Power
        PowerIn,
        /// <summary>
        /// Family k, counting Power as 0, starts at 1 + 4k, so PowerOut is 2.
        /// </summary>
        PowerOut,
        PowerInOut,
        PowerOutIn,

		// Back
        BackIn,
        BackOut,
        BackInOut,
		
        BackOutIn,
    
		// Sine
        SineIn,
        SineOut,
        SineInOut,
        SineOutIn,
    
		// Exponential
        ExpoIn,
        ExpoOut,
        ExpoInOut,
        ExpoOutIn,
    
		// Circlular
        CircIn,
        CircOut,
        CircInOut,
        CircOutIn,
    
		// Elastic
        ElasticIn,
        ElasticOut,
        ElasticInOut,
        ElasticOutIn,
    
		// Bounce
        BounceIn,
        BounceOut,
        BounceInOut,
        BounceOutIn
	}
}
