namespace Start
{
    /// <summary>
    /// Scene Itec.
    /// </summary>
    public static class ItecScene
    {
        public static void Build()
        {
            var kit = new SceneKit();
            kit.Finish();
        }
    }
}
