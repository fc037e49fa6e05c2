/*
 * Contract for applying an energy-saving Model to one host.
 */
using Domain;

namespace RCUHost
{
    public interface IEnergySavingModeReceiver
    {
        void ApplyEnergySavingMode(Model model, Host host);
    }
}
