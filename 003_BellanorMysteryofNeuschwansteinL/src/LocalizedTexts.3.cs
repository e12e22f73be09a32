namespace Bellanor.MysteryofNeuschwanstein.Localization
{
public partial class LocalizedTexts
    {

    }
}
