using SerTypes;

namespace DraraRen.SDK
{
    /// <summary>
    /// Called with each object read by BeginRead together with the operation's status.
    /// </summary>
    public delegate void OnObjectReadDelegate(object deserializedItem, IAsyncOperationStatus operationStatus);

    /// <summary>
    /// Read and write access to a stored project.
    /// </summary>
    public interface IProjectStream 
    {
        string ProjectStreamName { get; set; }

        bool CanWrite { get; }
        /// <summary>
        /// Gets a value indicating whether the current stream supports reading.
        /// </summary>
        bool CanRead { get; }

        /// <summary>
        /// Closes the project stream
        /// </summary>
        void Close();

        /// <summary>
        /// Determines whether the stream is open or closed
        /// </summary>
        /// <returns></returns>
        bool IsOpen { get; }

        /// <summary>
        /// Locks the project stream until flush is called
        /// </summary>
        void Open();

        /// <summary>
        /// called to read settings from a project stream
        /// </summary>
        /// <returns></returns>
        ProjectSettings ReadProjectSettings();

        /// <summary>
        /// called to overwrite existing project settings
        /// </summary>
        /// <param name="newSettings"></param>
        void WriteProjectSettings(ProjectSettings newSettings);


        /// <summary>
        /// Use this function to append data to the file
        /// </summary>
        /// <param name="dataObject"></param>
        void Append(object dataObject);

        /// <summary>
        /// This function is used to append a metadata array to the file
        /// </summary>
        /// <param name="sourceArray">the array to append</param>
        /// <param name="startIndex">0 based index</param>
        /// <param name="count">number of items to copy to the file</param>
        void Append(object[] sourceArray, int startIndex, int count);

        /// <summary>
        /// Use this function to request a read. This is a blocking call
        /// </summary>
        /// <returns></returns>
        object Read();
        
        /// <summary>
        /// Use this function to request an asynchrounous read. This call will return immediately and trigger the 
        /// callback when it is finised
        /// </summary>
        /// <param name="objectReadCallback"></param>
        /// <returns>I IAsyncOperationStatus interface from which progress etc can be queried</returns>
        IAsyncOperationStatus BeginRead(OnObjectReadDelegate objectReadCallback);
    }
}
