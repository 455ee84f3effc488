// Effects/BillboardEffect, technique CylBillboard: pixel shader. ps_s0 samples xBillboardTexture.

uniform sampler2D ps_s0;

varying vec4 vTexCoord0;

void main()
{
    gl_FragColor = texture2D(ps_s0, vTexCoord0.xy);
}
