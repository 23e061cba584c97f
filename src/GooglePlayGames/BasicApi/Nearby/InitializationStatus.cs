using UnityEngine;
namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Only Success is 0, so any nonzero status means Nearby Connections did not initialize.
    /// </summary>
    public enum InitializationStatus
    {
        /// Nearby Connections initialized sucessfully.
        Success = 0,

        /// Nearby Connections requires a newer version of the Google Play services APK. Nearby Connection cannot
        /// initialize until the correct version of the APK is installed.
        /// 
        /// <para>
        /// Your app can handle this condition in the standard manner for any old out-of-date APK by invoking
        /// {@link GoogleApiAvailability#showErrorNotification(android.content.Context, int)} to prompt the user to
        /// update.
        /// </para>
        /// 
        /// <para>
        /// Alternatively, your app can launch an activity from which the user can initiate the update installation,
        /// such as where the user interacts with your app to tee up an operation requiring the Nearby Connections API.
        /// In this case: 
        /// <ol>
        /// <li>Display your own button for the user to initiate the update. The request code
        /// {@link GoogleApiAvailability#GOOGLE_PLAY_SERVICES_VERSION_UPDATE_REQUEST} identifies that the request to
        /// install comes from Nearby Connections.</li>
        /// <li>When the user taps the button, call
        /// {@link GoogleApiAvailability#showErrorDialogFragment(android.app.Activity, int, int,
        /// DialogInterface.OnCancelListener)}.</li>
        /// </ol>
        /// </para>
        /// 
        /// <para>
        /// In either scenario, the installation screen appears, in which the user can choose to update.
        /// The installation flow will return the user to the update-triggering Activity with the result code
        /// {@code RESULT_OK} if the update was successful and {@code RESULT_CANCEL} if the user cancels the installation.
        /// {@code onActivityResult(int, int, Intent)} in your Activity subclass receives the result (made available
        /// to Activity via an {@code Intent} object). Also, the request code
        /// {@link GoogleApiAvailability#GOOGLE_PLAY_SERVICES_VERSION_UPDATE_REQUEST} in that callback identifies that
        /// the answer is for the Nearby Connections update.
        /// </para>
        VersionUpdateRequired = 1,

        /// The device has a problem that prevents Nearby Connections from working correctly.
        InternalError = 2,
    }
}
