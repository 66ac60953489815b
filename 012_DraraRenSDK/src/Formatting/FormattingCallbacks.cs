using SerTypes;

namespace DraraRen.SDK.Formatting
{
    #region delegates

        /// <summary>
        /// delegate to be called as formatting proceeds
        /// </summary>
        /// <param name="operationStatus"></param>
        public delegate void OnProgressDelegate(IAsyncOperationStatus operationStatus);

        /// <summary>
        /// delegate to be called as formatting proceeds
        /// if this callback is set, OnProgressDelegate wont be called
        /// </summary>
       /// <param name="operationStatus"></param>
        public delegate void OnProgressDelegate2(IAsyncOperationStatus operationStatus);


    #endregion //delegates
}
