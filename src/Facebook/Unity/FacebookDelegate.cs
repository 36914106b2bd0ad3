namespace Facebook.Unity {
  /// <summary>
  /// Result callback delegate.
  /// </summary>
  /// <typeparam name="T">Type of result parameter passed to the delegate.</typeparam>
  public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
