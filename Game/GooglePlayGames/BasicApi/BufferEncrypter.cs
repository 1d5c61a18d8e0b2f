namespace GooglePlayGames.BasicApi {
    
    /// <summary>
    /// Encrypts or decrypts a given buffer of data
    /// </summary>
    /// <returns> The buffer decrypted or encrypted.</returns>
    /// <param name="encrypt">If set to <c>true</c>, Encrypts the data., else decrypts (false).</param>
    /// <param name="data">buffer to en/decrypt</param>
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);
}
