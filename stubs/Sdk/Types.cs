/*
 * Stand-ins, types only, for outside SDK types that src/ names but never calls: the colour picker
 * (viewBuy's field), the AppMetrica config (YandexAppMetricaConfig.cs) and Adman's data and ids
 * (IAdmanSource.cs, AdmanTypes.cs).
 */
namespace uCPf
{
    public class ColorPicker : UnityEngine.MonoBehaviour { }
}

public class YandexAppMetricaConfig { }

namespace Adman
{
    public class AdmanData { }
    public class AdmanId { }
    public class UserId { }
}
