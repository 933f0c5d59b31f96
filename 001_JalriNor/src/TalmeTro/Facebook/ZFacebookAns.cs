/*
 * An answer that carries the Facebook result code and message. Only the Ok code counts as success.
 */
using JalriNor;

namespace TalmeTro.Facebook
{
    /// <summary>
    /// Answer of a Facebook job: its code and the plugin's message.
    /// </summary>
    public class ZFacebookAns : ZAns
    {
        private ZFacebookAnsCode _code;
        private string _description;

        public ZFacebookAns(ZFacebookAnsCode code, string description)
        {
            _code = code;
            _description = description;
        }

        public override bool isSuccessful
        {
            // Any code other than Ok makes the answer unsuccessful, so ZJob.isSuccessful is false
            // for that job.
            get { return _code == ZFacebookAnsCode.Ok; }
        }

        public ZFacebookAnsCode code
        {
            get { return _code; }
        }

        public string description
        {
            get { return _description; }
        }
    }
}
