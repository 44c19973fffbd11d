/*
 * Declares the AdColony enumerations: two bit-flag sets for notification kinds, a service status
 * scale, ad zone and orientation kinds, an IAP engagement kind, and audience metadata categories.
 */
using UnityEngine;

namespace AdColony
{
    /// <summary>
    /// Each member is its own bit, so Toast | Modal gives 3 and a test like (value &amp; Modal) !=
    /// 0 works; None is 0, the empty set.
    /// </summary>
    [System.FlagsAttribute]
    public enum PubServicesNotificationType
    {
        None = 0
        , Toast = 1 << 0
        , Modal = 1 << 1
    }
    
    [System.FlagsAttribute]
    public enum PubServicesPushNotificationType
    {
        /// <summary>
        /// Badge, Sound and Alert are single bits and may be combined.
        /// </summary>
        None = 0
        , Badge = 1 << 0
        , Sound = 1 << 1
        , Alert = 1 << 2
    }

    public enum PubServicesStatusType
    {
        Unknown = 0
        , Unavailable = 1
        , Connecting = 2
        , Available = 3
        , Invisible = 4
        , Maintenance = 5
        , Disabled = 6
        , Banned = 7
    }

    public enum AdZoneType
    {
        /// <summary>
        /// With no explicit values these count from 0 (Interstitial 0, Banner 1, Native 2), so
        /// inserting a member shifts every later number.
        /// </summary>
        AdColonyZoneTypeInterstitial
        , AdColonyZoneTypeBanner 
        , AdColonyZoneTypeNative
    }

    public enum AdMetadataEducationLevelType
    {
        Unknown = 0
        , GradeSchool = 1
        , SomeHighSchool = 2
        , HighSchool = 3
        , SomeCollege = 4
        , AssociateDegree = 5
        , BachelorDegree = 6
        , GraduateDegree = 7
    }

    public enum AdMetadataGenderType
    {
        Unknown = 0
        , Male = 1
        , Female = 2
    }

    public enum AdMetadataMaritalStatusType
    {
        Unknown = 0
        , Single = 1
        , Married = 2
    }

    public enum AdOrientationType
    {
        AdColonyOrientationPortrait
        , AdColonyOrientationLandscape
        , AdColonyOrientationAll
    }

    public enum AdsIAPEngagementType
    {
        AdColonyIAPEngagementEndCard, 
        AdColonyIAPEngagementOverlay
    }
}
