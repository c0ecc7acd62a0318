namespace solvodex
{
    /**
	 * Output structure for Hmd Quad
	 * 
	 **/
    public struct HmdQuad_t
    {
        public HmdVector3_t vCorners0;
        public HmdVector3_t vCorners1;
        public HmdVector3_t vCorners2;
        public HmdVector3_t vCorners3;
    };


    /**
	 * Output structure for Hmd vector 
	 * 
	 **/
    public struct HmdVector3_t
    {
        public float v0;
        public float v1;
        public float v2;
    };
}
