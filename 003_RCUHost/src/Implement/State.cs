/*
 * Holds a byte buffer whose size is fixed when the object is created.
 */
namespace RCUHost.Implement
{
    public class State
    {
        internal byte[] Buffer = null;

        /// <param name="bufferSize"></param>
        internal State(int bufferSize)
        {
            Buffer = new byte[bufferSize];
        }
    }
}
