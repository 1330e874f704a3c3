using Welvirix.Instrument;
using Welvirix;
using Welvirix.GXPDT;
using Welvirix.PortInterface;
using NorleVel;

namespace Welvirix.Instrument

{
    class DSettingsCalibrator
    {
    }
}
