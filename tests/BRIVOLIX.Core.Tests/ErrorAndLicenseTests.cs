/*
 * Checks how error and license values become text and one another. ErrorMessageModule.toUserString
 * renders each ErrorMessage case as the text shown to the user, mapError changes the detail type
 * that Unknown carries, and the LicenseError and SignInError modules fold their own cases into
 * ErrorMessage. LicenseTests build License values from terms, a version list and no features to
 * check validity and the feature names' round trip.
 */
using System;
using BRIVOLIX.Core;
using BRIVOLIX.Core.Remoting;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Xunit;

namespace BRIVOLIX.Core.Tests
{
    public class ErrorMessageTests
    {
        [Fact]
        public void ToUserStringDescribesEachCase()
        {
            Assert.Equal("Audio file could not be located from 'a.wav'", ErrorMessageModule.toUserString(ErrorMessage<string>.NewAudioFileNotFound("a.wav")));
            // Passing null for the F# option means None, so the device name is shown as
            // "(Unknown)" and the text ends with a newline.
            Assert.Equal("Audio device not found. A default device will be selected.\nDevice name: (Unknown)\nDevice id: dev1\n",
                ErrorMessageModule.toUserString(ErrorMessage<string>.NewAudioDeviceNotFound("dev1", null)));
            Assert.Equal("Incorrect username or password.", ErrorMessageModule.toUserString(ErrorMessage<string>.SignInWrongCreds));
            Assert.StartsWith("This account (a@example.com) has no eligible",
                ErrorMessageModule.toUserString(ErrorMessage<string>.NewNoLicensePurchased("a@example.com")));
            Assert.Equal("boom", ErrorMessageModule.toUserString(ErrorMessage<string>.NewUnknown("boom", null)));
            // A detail adds a second line after "Exception details:"; with None only the message
            // is shown.
            Assert.Equal("boom\nException details: why", ErrorMessageModule.toUserString(ErrorMessage<string>.NewUnknown("boom", FSharpOption<string>.Some("why"))));
        }

        [Fact]
        public void MapErrorMapsOnlyTheUnknownDetail()
        {
            // The mapping turns an exception into its message text.
            var mapping = FuncConvert.FromFunc<Exception, string>(e => e.Message);
            var mapped = ErrorMessageModule.mapError(mapping, ErrorMessage<Exception>.NewUnknown("boom", FSharpOption<Exception>.Some(new Exception("why"))));
            Assert.Equal(ErrorMessage<string>.NewUnknown("boom", FSharpOption<string>.Some("why")), mapped);
            // AudioDeviceNotFound has no detail of the error type, so mapError keeps its fields
            // unchanged.
            Assert.Equal(ErrorMessage<string>.NewAudioDeviceNotFound("dev1", FSharpOption<string>.Some("Out")),
                ErrorMessageModule.mapError(mapping, ErrorMessage<Exception>.NewAudioDeviceNotFound("dev1", FSharpOption<string>.Some("Out"))));
            // Assert.Same needs the mapped fieldless case to be the shared instance of
            // ErrorMessage<string>, not a new object.
            Assert.Same(ErrorMessage<string>.LicenseNotSignedIn, ErrorMessageModule.mapError(mapping, ErrorMessage<Exception>.LicenseNotSignedIn));
        }

        [Fact]
        public void EqualityComparesTheCaseFields()
        {
            // Equal cases with equal fields must hash the same; a None name and a Some name
            // differ, and so do two cases holding the same path.
            Assert.Equal(ErrorMessage<string>.NewAudioDeviceNotFound("d", null).GetHashCode(), ErrorMessage<string>.NewAudioDeviceNotFound("d", null).GetHashCode());
            Assert.NotEqual(ErrorMessage<string>.NewAudioDeviceNotFound("d", null), ErrorMessage<string>.NewAudioDeviceNotFound("d", FSharpOption<string>.Some("n")));
            Assert.NotEqual(ErrorMessage<string>.NewAudioFileNotFound("x"), ErrorMessage<string>.NewProjectFileNotFound("x"));
        }

        [Fact]
        public void LicenseErrorsBecomeErrorMessages()
        {
            Assert.Equal(ErrorMessage<string>.LicenseExpiredLicense, LicenseErrorModule.toErrorMessage<string>(LicenseError.ExpiredLicense));
            Assert.Equal(ErrorMessage<string>.LicenseNotSignedIn, LicenseErrorModule.toErrorMessage<string>(LicenseError.NotSignedIn));
            Assert.Equal(ErrorMessage<string>.NewNoLicensePurchased("a@example.com"), LicenseErrorModule.toErrorMessage<string>(LicenseError.NewNoLicensePurchased("a@example.com")));
            // ActivationFailed has no case of its own and becomes Unknown with fixed text and no
            // detail.
            Assert.Equal(ErrorMessage<string>.NewUnknown("License activation failed", null), LicenseErrorModule.toErrorMessage<string>(LicenseError.ActivationFailed));
            // A network error is reported as LicenseUnusuableLicense, spelled as the case is
            // named.
            Assert.Equal(ErrorMessage<string>.LicenseUnusuableLicense, LicenseErrorModule.toErrorMessage<string>(LicenseError.NetworkError));
        }

        [Fact]
        public void SignInErrorsBecomeErrorMessages()
        {
            Assert.Equal(ErrorMessage<Exception>.SignInWrongCreds, SignInErrorModule.toErrorMessage(SignInError.WrongCreds));
            Assert.Equal(ErrorMessage<Exception>.SignInCouldNotGetAccountInfo, SignInErrorModule.toErrorMessage(SignInError.CouldNotGetAccountInfo));
            // The text carried by AccountsServerError ("down") is dropped; only
            // SignInCouldNotLoadCreds is left.
            Assert.Equal(ErrorMessage<Exception>.SignInCouldNotLoadCreds, SignInErrorModule.toErrorMessage(SignInError.NewAccountsServerError("down")));
        }
    }

    public class LicenseTests
    {
        /// <summary>
        /// Builds a license from the flag, an optional expiry and the given versions, always with
        /// an empty feature list.
        /// </summary>
        static License Licence(bool zo, FSharpOption<DateTime> expiry, params string[] versions) =>
            new License(new LicenseTerms(zo, expiry), ListModule.OfArray(versions), FSharpList<Feature>.Empty);

        [Fact]
        public void IsValidChecksExpiryVersionAndFlag()
        {
            // An expiry one day ahead is valid and one day behind is not.
            Assert.True(LicenseModule.isValid(Licence(false, FSharpOption<DateTime>.Some(DateTime.UtcNow.AddDays(1)), "1.0")));
            Assert.False(LicenseModule.isValid(Licence(false, FSharpOption<DateTime>.Some(DateTime.UtcNow.AddDays(-1)), "1.0")));
            // With no expiry the version list decides: "1" passes but "2.0" does not.
            Assert.True(LicenseModule.isValid(Licence(false, null, "1")));
            Assert.False(LicenseModule.isValid(Licence(false, null, "2.0")));
            // With the flag set, even a license with no expiry and version "1.0.0" is invalid.
            Assert.False(LicenseModule.isValid(Licence(true, null, "1.0.0")));
        }

        [Fact]
        public void FeaturesParseAndSerialize()
        {
            Assert.True(FeatureModule.parse("osc").IsOsc);
            Assert.Equal("unlimited-audio-channels", FeatureModule.serialize(FeatureModule.parse("unlimited-audio-channels")));
            Assert.Equal("slicing", FeatureModule.serialize(Feature.Slicing));
            // Parsing is case-sensitive: "Slicing" does not match "slicing", becomes Unknown and
            // serializes back exactly as given.
            var unknown = FeatureModule.parse("Slicing");
            Assert.Equal(Feature.NewUnknown("Slicing"), unknown);
            Assert.Equal("Slicing", FeatureModule.serialize(unknown));
        }
    }
}
