/*
 * Pairs a success flag with a message so a method can return its outcome. The factories build an
 * OK result with an empty message or a failed one with the given message.
 */
using System;

namespace RoboPropDll
{
    public class ResultTuple
    {
        private Tuple<bool, string> result;

        public ResultTuple(bool isOk, string msg)
        {
            result = Tuple.Create<bool, string>(isOk, msg);
        }

        static public ResultTuple CreateOkTuple()
        {
            return new ResultTuple(true, String.Empty);
        }

        static public ResultTuple CreateFailTuple(string msg)
        {
            return new ResultTuple(false, msg);
        }

        public bool IsOK()
        {
            return result.Item1;
        }

        public string Message
        {
            get
            {
                return result.Item2;
            }
        }
    }
}
