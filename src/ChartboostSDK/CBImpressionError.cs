/*
 * Defines the Chartboost SDK's impression error enumeration in the ChartboostSDK namespace. The
 * comment on each member describes the failure it reports.
 */
using UnityEngine;

namespace ChartboostSDK {
	/// <summary>
	/// Values are implicit except ImpressionAlreadyVisible, which is set to 8. Internal through
	/// NoAdFound take 0 to 6, and no member has the value 7. The members after
	/// ImpressionAlreadyVisible continue from 9, up to ErrorDisplayingView at 18. Any integer
	/// converted to this enum must use these exact numbers, so members cannot be reordered without
	/// changing what each integer means.
	/// </summary>
	public enum CBImpressionError {
		/**
		 * Internal SDK error.
		 */
		Internal,
			
		/**
		 * There is no internet connection
		 */
		InternetUnavailable,
			
		/**
		 * Trying to show too many ads simultaneously is a sure fire way to crash, so we limit it.
		 */
		TooManyConnections,
			
		/**
		 * This happens when trying to pull up an interstitial when the device is in the wrong orientation and the
		 * app does not support that orientation.
		 */
		WrongOrientation,
			
		/**
		 * No interstitials should be displayed during the first session. This error indicates that
		 * an attempt was made, but did not occur.
		 */
		FirstSessionInterstitialsDisabled,
			
		/**
		 * The network request failed to get a successful response from the server.
		 */
		NetworkFailure,
			
		/**
		 * A request was made for an ad, but no ad is available for that
		 * user and location. When you get this message, you don't need to
		 * do anything; it's Chartboost's way of telling you to try again
		 * a little later. If you're running on the simulator, it's a good
		 * idea to test on a device as well because the SDK behaves
		 * differently in the two cases (live server vs. not)
		 */
		NoAdFound,
			
		/**
		 * Cannot take over the screen if we're already on screen.
		 */
		ImpressionAlreadyVisible = 8,
			
		/**
		 * This is a bad place; no hosting activity has been prov ded.
		 */
		NoHostActivity,
			
		/**
		 * The user has clicked on an ad, but chose not to leave the app.
		 */
		UserCancellation,
			
		/**
		 * A location passed is invalid.
		 */
		InvalidLocation,
			
		/**
		 * Returned if wanted to show a video but it's not available.
		 */
		VideoUnAvailable,
			
		/**
		 * VideoId is missing in the response.
		 */
		VideoIdMissing,
			
		/**
		 * Returned if an error occured playing the video.
		 */
		ErrorPlayingVideo,
			
		/**
		 * Invalid response from the server.
		 */
		InvalidResponse,
			
		/**
		 * Some aspect of loading ad resources failed
		 */
		AssetsDownloadFailure,
			
		/**
		 * An error occurred while creating the hosting view.
		 */
		ErrorCreatingView,
			
		/**
		 * An error occurred while displaying the hosting view.
		 */
		ErrorDisplayingView
	}
}
