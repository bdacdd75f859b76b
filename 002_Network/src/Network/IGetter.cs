/*
 * Generic one- and two-argument value getters.
 */
namespace Network
{
    public interface IGetter<TArg, TResult>
    {
        TResult Get(TArg arg);
    }

    public interface IGetter<TArg1, TArg2, TResult>
    {
        TResult Get(TArg1 arg1, TArg2 arg2);
    }
}
