/*
 * Turns license and sign-in errors into ErrorMessage values, decides whether a license may be used
 * now, builds a License from a key DTO, and converts feature names to Feature values and back.
 * ofDto sends each feature string through FeatureModule.parse by way of ParseFeature. serialize
 * reverses parse for the three known names. A name parse does not recognise keeps its original
 * text in Unknown, so it comes back out of serialize unchanged.
 */
using System;
using System.Linq;
using BRIVOLIX.Core;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core.Remoting
{
  public static class LicenseErrorModule
  {
    /// <summary>
    /// T only sets the type parameter of the resulting ErrorMessage. Of these cases, only
    /// NoLicensePurchased carries data into the message: the account email. ActivationFailed
    /// becomes a generic Unknown message with fixed text and a null second argument.
    /// </summary>
    public static ErrorMessage<T> toErrorMessage<T>(LicenseError e)
    {
      switch (e.Tag)
      {
        case LicenseError.Tags.ExpiredLicense:
          return ErrorMessage<T>.LicenseExpiredLicense;
        case LicenseError.Tags.NotSignedIn:
          return ErrorMessage<T>.LicenseNotSignedIn;
        case LicenseError.Tags.NoLicensePurchased:
          return ErrorMessage<T>.NewNoLicensePurchased(((LicenseError.NoLicensePurchased)e).accountEmail);
        case LicenseError.Tags.ActivationFailed:
          return ErrorMessage<T>.NewUnknown("License activation failed", null);
        default:
          // Any tag not matched above, including cases added to LicenseError later, is reported as
          // an unusable license.
          return ErrorMessage<T>.LicenseUnusuableLicense;
      }
    }
  }

  public static class SignInErrorModule
  {
    /// <summary>
    /// Only WrongCreds and CouldNotGetAccountInfo have their own messages. Every other tag maps to
    /// the could-not-load-credentials message.
    /// </summary>
    public static ErrorMessage<Exception> toErrorMessage(SignInError error)
    {
      switch (error.Tag)
      {
        case SignInError.Tags.WrongCreds:
          return ErrorMessage<Exception>.SignInWrongCreds;
        case SignInError.Tags.CouldNotGetAccountInfo:
          return ErrorMessage<Exception>.SignInCouldNotGetAccountInfo;
        default:
          return ErrorMessage<Exception>.SignInCouldNotLoadCreds;
      }
    }
  }

  public static class LicenseModule
  {
    /// <summary>
    /// The checks run in order and stop at the first decision. zw.zo being true rejects the license
    /// outright. A passed expiration also rejects it. Only after both checks does it accept the
    /// license, and only if zr contains "1", "1.0" or "1.0.0".
    /// </summary>
    public static bool isValid(License license)
    {
      if (license.zw.zo)
      {
        return false;
      }
      FSharpOption<DateTime> expiration = license.zw.zn;
      // With no expiration, the license never expires. Compare returning 0 means the license is
      // still valid at the exact expiration instant.
      bool notExpired = expiration == null || DateTime.Compare(DateTime.UtcNow, expiration.Value) <= 0;
      if (!notExpired)
      {
        return false;
      }
      if (license.zr.Contains("1") || license.zr.Contains("1.0"))
      {
        return true;
      }
      return license.zr.Contains("1.0.0");
    }

    /// <summary>
    /// The licence a verified licence key holds; its feature names are read by FeatureModule.parse.
    /// </summary>
    public static License ofDto(LicenseKeyDto dto)
    {
      // Feature strings are mapped in list order, and unrecognised names stay in the list as
      // Unknown entries rather than being dropped.
      return new License(new LicenseTerms(dto.zo, dto.zn), dto.zr, Microsoft.FSharp.Collections.ListModule.Map<string, Feature>(ParseFeature.Instance, dto.features));
    }

    internal sealed class ParseFeature : FSharpFunc<string, Feature>
    {
      internal static readonly ParseFeature Instance = new ParseFeature();

      public override Feature Invoke(string str) => FeatureModule.parse(str);
    }
  }

  public static class FeatureModule
  {
    /// <summary>
    /// Matching is exact and case-sensitive. For example, "OSC" or "slicing " (with a trailing
    /// space) becomes Unknown holding that same text.
    /// </summary>
    public static Feature parse(string str)
    {
      switch (str)
      {
        case "slicing": return Feature.Slicing;
        case "osc": return Feature.Osc;
        case "unlimited-audio-channels": return Feature.UnlimitedAudioChannels;
        default: return Feature.NewUnknown(str);
      }
    }

    public static string serialize(Feature feat)
    {
      switch (feat.Tag)
      {
        case Feature.Tags.Slicing:
          return "slicing";
        case Feature.Tags.UnlimitedAudioChannels:
          return "unlimited-audio-channels";
        case Feature.Tags.Unknown:
          return ((Feature.Unknown)feat).Item;
        // Every tag not listed above, which includes Osc, serialises as "osc".
        default:
          return "osc";
      }
    }
  }
}
