namespace Start
{
    /// <summary>
    /// Scene TaDiao.
    /// </summary>
    public static class TaDiaoScene
    {
        public static void Build()
        {
            var kit = new SceneKit();
            kit.Finish();
        }
    }
}
