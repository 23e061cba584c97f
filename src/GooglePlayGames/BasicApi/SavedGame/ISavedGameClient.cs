using GooglePlayGames.OurUtils;
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// A delegate for handling conflicts in cloud saves
    /// </summary>
    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData,
                                          ISavedGameMetadata unmerged, byte[] unmergedData);

    /// <summary>
    /// Resolution strategies for cloud save conflicts.
    /// </summary>
    /// <remarks>
    /// iOS does not support UseManual, the ConflictCallback will never be called
    /// For iOS, you should use the ConflictCallback 
    ///     - If you do not call OpenWithManualConflictResolution, iOS will pick a version at random and never callback.
    ///     - Use the callbcack to make a genuinely informed decision.
    ///     - IConflictResolver.ChooseMetadata to write the version if you need to.
    ///     - Do not call IConflictResolver.ResolveConflict as it will break.
    /// </remarks>
    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// When a conflict occurs compare the ISavedGameMetadata.TotalTimePlayed and select the 
        /// <see cref="ISavedGameMetadata"/> with the longest playtime
        /// </summary>
        /// <remarks>This is an atomic operation that happens on the Play Games Servers and is thus
        /// not contingent on the ConflictCallback being invoked or for you to directly 
        /// call  <see cref="IConflictResolver.ChooseMetadata(ISavedGameMetadata)"/> or
        /// <see cref="IConflictResolver.ResolveConflict(ISavedGameMetadata, SavedGameMetadataUpdate, byte[])"/></remarks>
        UseLongestPlaytime = 0,
        /// <summary>
        /// When a conflict occurs, select the opened version of ISavedGameMetadata
        /// </summary>
        /// <remarks>This is an atomic operation that happens on the Play Games Servers and is thus
        /// not contingent on the ConflictCallback being invoked or for you to directly 
        /// call  <see cref="IConflictResolver.ChooseMetadata(ISavedGameMetadata)"/> or
        /// <see cref="IConflictResolver.ResolveConflict(ISavedGameMetadata, SavedGameMetadataUpdate, byte[])"/></remarks>
        UseOriginal = 1,
        /// <summary>
        /// When a conflict occurs, select the unmerged version of ISaveGameMetadata
        /// </summary>
        /// <remarks>This is an atomic operation that happens on the Play Games Servers and is thus
        /// not contingent on the ConflictCallback being invoked or for you to directly 
        /// call  <see cref="IConflictResolver.ChooseMetadata(ISavedGameMetadata)"/> or
        /// <see cref="IConflictResolver.ResolveConflict(ISavedGameMetadata, SavedGameMetadataUpdate, byte[])"/></remarks>
        UseUnmerged = 2,
        /// <summary>
        /// Pairs with OpenWithManualConflictResolution. There, ConflictCallback receives an
        /// IConflictResolver to choose or merge a version.
        /// </summary>
        UseManual = 3,
        /// <summary>
        /// When a conflict occurs, select the lastKnownGood SavedGame on the server
        /// </summary>
        /// <remarks>This is an atomic operation that happens on the Play Games Servers and is thus
        /// not contingent on the ConflictCallback being invoked or for you to directly 
        /// call  <see cref="IConflictResolver.ChooseMetadata(ISavedGameMetadata)"/> or
        /// <see cref="IConflictResolver.ResolveConflict(ISavedGameMetadata, SavedGameMetadataUpdate, byte[])"/>
        /// <para/>Note:  Last known good is not an API that is documented on the Android side for Google Play Games
        /// and may change in the future (they already removed it.
        /// </remarks>
        UseLastKnownGood = 4,
        /// <summary>
        /// When a conflict occurs, select the SavedGame with the most recent ISavedGameMetadata.LastMofiedUTime
        /// </summary>
        UseMostRecentlySaved = 5,
    }

    /// <summary>
    /// An interface that provides access to saved game data which is tied to the currently logged in user 
    /// </summary>
    public interface ISavedGameClient
    {
        /// <summary>
        /// Opens the saved game for reading. If the file doesn't exist, it will create it.
        /// </summary>
        /// <param name="filename">Filename.</param>
        /// <param name="source">The source of the data being read</param>
        /// <param name="resolutionStrategy">The way to resolve conflicts on the client.</param>
        /// <param name="callback">Called when the access request completes in success or with an error.</param>
        void OpenWithAutomaticConflictResolution(
                string filename,
                DataSource source,
                ConflictResolutionStrategy resolutionStrategy,
                Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Opens the saved game for reading, queing a callback to handle conflict resolution if there is a conflict with the version of the SavedGame
        /// in the storage and the version of the Metadata in the filesystem.
        /// If the file doesn't exist, it will create it.
        /// </summary>
        /// <remarks>When a data version conflict occurs when committing a snapshot this is similar to the git
        /// mergetool -- the provider can select either the version of the save that existed at the time the save was opened
        /// or the version which is current in the cloud.  When the commit() is complete, the resulting metadata and data are passed in via the callback.
        /// <para/>It is important to note that this is an asychronous process that might involve multiple async calls on the part of your program</remarks>
        /// <param name="filename">Filename.</param>
        /// <param name="source">Where to read data from.</param>
        /// <param name="prefetchDataOnConflict">If <c>false</c> Data is fetched via ReadSavedGameData instead of being passed into the ConflictCallback.param>
        /// <param name="conflictCallback">Conflict callback.</param>
        /// <param name="completedCallback">Called when the access request completes in success or with an error.</param>
        void OpenWithManualConflictResolution(
                string filename,
                DataSource source,
                bool prefetchDataOnConflict,
                ConflictCallback conflictCallback,
                Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        /// <summary>
        /// Reads the saved game data for the specified metadata.
        /// </summary>
        /// <param name="metadata">Metadata.</param>
        /// <param name="completedCallback">Callback.</param>
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

        /// <summary>
        /// Shows the select saved game UI for the logged in user.
        /// </summary>
        /// <param name="uiTitle">The title to display in the UI.</param>
        /// <param name="maxDisplayedSavedGames">Max number of saves to display at once.</param>
        /// <param name="showCreateSaveUI">Set to true to show the metadata for the most recent
        /// save in the first slot.  This lets you treat the Open button as a New Saved Game button.</param>
        /// <param name="showDeleteSaveUI">Set to true to show the delete button in the ui.</param>
        /// <param name="callback">The callback that is passed the saved game metadata if it could be 
        /// allocated (may be null if the request couldn't be satisfied).</param>
        void ShowSelectSavedGameUI(
                string uiTitle,
                uint maxDisplayedSavedGames,
                bool showCreateSaveUI,
                bool showDeleteSaveUI,
                Action<SelectUIStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Commits an update to the cloud with the data specified by updatedBinaryData and the metadata specified by updateForMetadata
        /// </summary>
        /// <param name="metadata">Metadata.</param>
        /// <param name="updateForMetadata">Updated metadata.</param>
        /// <param name="updatedBinaryData">Updated binary data.</param>
        /// <param name="callback">A callback (that will be sent null data) on error or success.</param>
        void CommitUpdate(ISavedGameMetadata metadata,
                          SavedGameMetadataUpdate updateForMetadata,
                          byte[] updatedBinaryData,
                          Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Fetches the metadata for all saved games for the current user.  It will get the cached version first, then
        /// check with the server, and finally cache any new data.
        /// </summary>
        /// <param name="callback">Callback invoked with a list of matching saved games.</param>
        void FetchAllSavedGames(DataSource source, Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback);

        /// <summary>
        /// Deletes the specified saved game from the service.
        /// </summary>
        /// <param name="metadata">Metadata.</param>        
        void Delete(ISavedGameMetadata metadata);
    }
}
