namespace TalmeTro
{
	/// <summary>
	/// Removes one key of the profile's core section, if it is there.
	/// </summary>
	internal class ZProfileMutatorTryRemoveValue : ZIProfileMutator
	{
		private readonly string _key;

		public ZProfileMutatorTryRemoveValue( string key )
		{
			_key = key;
		}

		public void Mutate( TalmeTro.ZProfile profile )
		{
			if( profile.coreSection.HasKey( _key ) )
			{
				profile.coreSection.RemoveValue( _key );
			}
		}
	}
}
