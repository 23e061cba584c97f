namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Provides an interface for choosing which version of a saved game data to 
    /// save after a conflict has occurred.  This is used by the <see cref="ISavedGameClient" />
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Selects the specified metadata version as the version to commit.  If this method is
        /// called, the data buffer if exists which is set in the constructor is saved.  If no
        /// data buffer is set, the data which is retrieved by a call to
        /// <see cref="ISavedGameClient.ReadBinaryData"/>
        /// on the metadata is saved instead.
        /// </summary>
        /// <param name="chosenMetadata">Chosen metadata.</param>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);

        /// <summary>
        /// Merges the changes in the metadataUpdate and updatedData into a new value.
        /// </summary>
        /// <param name="chosenMetadata">Chosen metadata.</param>
        /// <param name="metadataUpdate">Metadata update.</param>
        /// <param name="updatedData">Updated data.</param>
        void ResolveConflict(ISavedGameMetadata chosenMetadata, SavedGameMetadataUpdate metadataUpdate, byte[] updatedData);
    }
}
