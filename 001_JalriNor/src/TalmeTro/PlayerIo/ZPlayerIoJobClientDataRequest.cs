/*
 * Reads or writes one typed field on the connected player's own BigDB object. DoBegin loads that
 * object through the client held in RequestData. OnQuSuccess then either copies the field into
 * RequestData.value (load) or sets the field from value and saves the object (save). A load
 * finishes with Fetch right after loading, a save only once the save callback returns, and any
 * load or save error goes through OnQuError.
 */
using System;
using PlayerIOClient;
using JalriNor;

namespace TalmeTro.PlayerIo
{
	/// <summary>
    /// データ保存・読込ジョブ
	/// </summary>
	public class ZPlayerIoJobClientDataRequest : ZPlayerIoJobParallel<ZPlayerIoAns>
	{
		/// <summary>
		/// Describes the request. For a save, value is the input; for a load, it is overwritten
		/// with the result, so the caller reads the loaded value back from the job's data.
		/// </summary>
		public class RequestData
		{
			public OperationType operationType;
			public Type type;
			public string dbField;
			public object value;
			public Client client;

			public RequestData(Client client, string dbfield, Type type, object value, OperationType operationType)
            {
                dbField = dbfield;
                this.value = value;
                this.type = type;
                this.operationType = operationType;
                this.client = client;
			}
        }

        private RequestData _data;

        //A

        public ZPlayerIoJobClientDataRequest(RequestData data) : base()
        {
            _data = data;
        }

        //P

        public RequestData data
        {
            get
            {
                return _data;
            }
            private set
            {}
        }

        //F

        private void OnQuSuccess(
			DatabaseObject obj)
        {
			bool isValueCheckNecessary = true;
			// Loading a field the object does not have yields a null value and skips the typed
			// read below.
			if (OperationType.load == _data.operationType) 
			{
				if(!obj.Contains(_data.dbField))
				{
					_data.value = null;
					isValueCheckNecessary = false;
				}
			}
			else
			{

			}
			
			if(isValueCheckNecessary)
			{
				// Dispatches on the declared type. value must be boxed as exactly that type, since
				// the unboxing casts throw InvalidCastException otherwise; for example, an int 5
				// declared as typeof(float) throws. A type outside the five handled leaves the
				// object and value untouched, though a save still saves the object.
				if(typeof(float) == _data.type)
				{
					if(OperationType.save == _data.operationType)
					{
						obj.Set(_data.dbField, (float)_data.value);
					}
					else if(OperationType.load == _data.operationType)
					{
						_data.value = obj.GetFloat(_data.dbField);
					}
				}
				else if(typeof(int) == _data.type)
				{
					if(OperationType.save == _data.operationType)
		            {
		                obj.Set(_data.dbField, (int)_data.value);
		            }
		            else if(OperationType.load == _data.operationType)
		            {
		                _data.value = obj.GetInt(_data.dbField);
		            }
				}
				else if(typeof(double) == _data.type)
				{
					if(OperationType.save == _data.operationType)
					{
						obj.Set(_data.dbField, (double)_data.value);
					}
					else if(OperationType.load == _data.operationType)
					{
						_data.value = obj.GetDouble(_data.dbField);
					}
				}
				else if(typeof(bool) == _data.type)
				{
                    if(OperationType.save == _data.operationType)
                    {
						obj.Set(_data.dbField, (bool)_data.value);
					}
					else if(OperationType.load == _data.operationType)
					{
						_data.value = obj.GetBool(_data.dbField);
					}
				}
				else if(typeof(string) == _data.type)
				{
                    if(OperationType.save == _data.operationType)
                    {
						obj.Set(_data.dbField, (string)_data.value);
					}
                    else if(OperationType.load == _data.operationType)
                    {
                        _data.value = obj.GetString(_data.dbField);
                    }
				}
				else
				{

				}
			}


			// A save finishes only after the server confirms the write; a save error is reported
			// through OnQuError, the same as a load error.
			if (OperationType.save == _data.operationType) 
			{
				obj.Save(() => Fetch(new ZPlayerIoAns(ZPlayerIoAnsCode.Ok, null)), OnQuError);
				return;
			}

            Fetch(new ZPlayerIoAns(ZPlayerIoAnsCode.Ok, null));
        }

        private void OnQuError(PlayerIOError error)
        {
            Fetch(new ZPlayerIoAns(ZPlayerIoAnsCodeUtility.IoCodeToJobCode(error), error));
        }

        protected override void DoBegin()
        {
            // LoadMyPlayerObject targets the object of the player the client is connected as, so
            // no table or key is needed.
            _data.client.BigDB.LoadMyPlayerObject(OnQuSuccess, OnQuError);
        }

        /// <summary>
        /// The forced answer carries only the given code and no error object.
        /// </summary>
        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out ZPlayerIoAns outAns, ref ZIJob restoringQu)
        {
        	outAns = new ZPlayerIoAns(ansCode, null);
        }
		public enum OperationType
		{
			save,
			load
		};
    }
}
