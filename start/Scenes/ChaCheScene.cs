namespace Start
{
    /// <summary>
    /// Scene ChaChe.
    /// </summary>
    public static class ChaCheScene
    {
        public static void Build()
        {
            var kit = new SceneKit();
            kit.Finish();
        }
    }
}
