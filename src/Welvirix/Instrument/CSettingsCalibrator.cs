/*
 * Declares an empty internal class that has no fields or methods.
 */
using Welvirix.Instrument;
using Welvirix;
using NorleVel;

namespace Welvirix.Instrument

{
    class DSettingsCalibrator
    {
    }
}
