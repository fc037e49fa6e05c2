/*
 * Contract for sending a curtain control command to one curtain on a host.
 */
namespace RCUHost
{
    public interface ICurtainControlReceiver
    {
        void SendCtrl(Domain.Host host,int CurtainId, Domain.CurtainCtrl ctrl);
    }
}
