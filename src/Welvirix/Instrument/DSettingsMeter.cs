/*
 * Declares a class whose only member is an empty constructor, so it holds no state.
 */
namespace Welvirix.Instrument {
    class DSettingsMeter {
        public DSettingsMeter() {
        }
    }
}
