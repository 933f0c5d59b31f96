/*
 * Reads or writes one field of the signed-in player's own BigDB player object, as described by a
 * RequestData. DoBegin asks the client's BigDB for that object. OnQuSuccess then either copies the
 * value in and saves, or copies the stored value back into _data.value, and answers Ok. Load
 * results travel back only through the shared RequestData, which callers read from the data
 * property after the job is fetched. Any error from the load or the save goes through OnQuError,
 * which maps it with IoCodeToJobCode.
 */
using PlayerIOClient;
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using JalriNor;

namespace TalmeTro.PlayerIo
{
    public class ZPlayerIoJobClientDataRequest : ZPlayerIoJobParallel<ZPlayerIoAns>
    {
        /// <summary>
        /// type picks the conversion in OnQuSuccess and must be float, int, double, bool or string
        /// for anything to be read or written. For a save, value must be boxed as exactly that
        /// type, because an unboxing cast such as (float) throws InvalidCastException on, for
        /// example, a boxed int.
        /// </summary>
        public class RequestData
        {
            public OperationType operationType;
            public System.Type type;
            public string dbField;
            public object value;
            public Client client;
            public RequestData(Client client, string dbfield, System.Type type, object value, OperationType operationType)
            {
                dbField = dbfield;
                this.value = value;
                this.type = type;
                this.operationType = operationType;
                this.client = client;
            }
        }

        public enum OperationType
        {
            save,
            load
        }


        ZPlayerIoJobClientDataRequest.RequestData _data;

        public ZPlayerIoJobClientDataRequest(ZPlayerIoJobClientDataRequest.RequestData data)
        {
            this._data = data;
        }

        public ZPlayerIoJobClientDataRequest.RequestData data
        {
            get
            {
                return _data;
            }
            private set { }
        }
        private void OnQuSuccess(DatabaseObject obj)
        {
            bool isValidData = true;

            if (_data.operationType == ZPlayerIoJobClientDataRequest.OperationType.load)
            {
                // A load of a missing field still answers Ok but leaves value null, which is how
                // the caller tells it apart from a stored value.
                if (obj.Contains(_data.dbField) == false)
                {
                    _data.value = null;
                    isValidData = false;
                }
            }

            // With any other type nothing is read or written: a load keeps its previous value, and
            // a save still saves the object unchanged and answers Ok.
            if (isValidData == true)
            {
                if (_data.type == typeof(float))
                {
                    if (_data.operationType == ZPlayerIoJobClientDataRequest.OperationType.save)
                    {
                        obj.Set(_data.dbField, (float)_data.value);
                    }
                    else if (_data.operationType == ZPlayerIoJobClientDataRequest.OperationType.load)
                    {
                        _data.value = obj.GetFloat(_data.dbField);
                    }
                }
                else if (_data.type == typeof(int))
                {
                    if (_data.operationType == ZPlayerIoJobClientDataRequest.OperationType.save)
                    {
                        obj.Set(_data.dbField, (int)_data.value);
                    }
                    else if (_data.operationType == ZPlayerIoJobClientDataRequest.OperationType.load)
                    {
                        _data.value = obj.GetInt(_data.dbField);
                    }
                }
                else if (_data.type == typeof(double))
                {
                    if (_data.operationType == ZPlayerIoJobClientDataRequest.OperationType.save)
                    {
                        obj.Set(_data.dbField, (double)_data.value);
                    }
                    else if (_data.operationType == ZPlayerIoJobClientDataRequest.OperationType.load)
                    {
                        _data.value = obj.GetDouble(_data.dbField);
                    }
                }
                else if (_data.type == typeof(bool))
                {
                    if (_data.operationType == ZPlayerIoJobClientDataRequest.OperationType.save)
                    {
                        obj.Set(_data.dbField, (bool)_data.value);
                    }
                    else if (_data.operationType == ZPlayerIoJobClientDataRequest.OperationType.load)
                    {
                        _data.value = obj.GetBool(_data.dbField);
                    }
                }
                else if (_data.type == typeof(string))
                {
                    if (_data.operationType == ZPlayerIoJobClientDataRequest.OperationType.save)
                    {
                        obj.Set(_data.dbField, (string)_data.value);
                    }
                    else if (_data.operationType == ZPlayerIoJobClientDataRequest.OperationType.load)
                    {
                        _data.value = obj.GetString(_data.dbField);
                    }
                }
            }

            if (_data.operationType == ZPlayerIoJobClientDataRequest.OperationType.save)
            {
                // Save answers Ok only once the write has reached the server.
                obj.Save(new Callback(() => Fetch(new ZPlayerIoAns(ZPlayerIoAnsCode.Ok, null))),
                         new Callback<PlayerIOError>(OnQuError));
                // Returning here keeps the save path from reaching the immediate Fetch below,
                // which would answer before the write and again from the Save callback.
                return;
            }

            Fetch(new ZPlayerIoAns(ZPlayerIoAnsCode.Ok, null));
        }
        private void OnQuError(PlayerIOError error)
        {
            // Handles both a failed load of the player object and a failed save.
            Fetch(new ZPlayerIoAns(ZPlayerIoAnsCodeUtility.IoCodeToJobCode(error, null, ZPlayerIoAnsCode.Ok), error));
        }

        protected override void DoBegin()
        {
            _data.client.BigDB.LoadMyPlayerObject(new Callback<DatabaseObject>(OnQuSuccess),
                                             new Callback<PlayerIOError>(OnQuError));
        }

        /// <summary>
        /// A forced answer just wraps the given code; the pending BigDB request is not cancelled
        /// here.
        /// </summary>
        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out ZPlayerIoAns outAns, ref ZIJob restoringQu)
        {
            outAns = new ZPlayerIoAns(ansCode, null);
        }
    }
}
