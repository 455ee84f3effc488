// Effects/BillboardEffect, technique CylBillboard: vertex shader.
// Each tile gives six copies of its raised centre that differ only in texture coordinate; this
// spreads them into an upright quad with its foot at the centre, turned about tempUp to face
// the camera. The quad is built in view space, where tempUp (the view matrix's Up row) is the
// world's up axis and the camera sits at the origin.
// Constant buffer vs_uniforms_vec4: xWorld [0-3], xView [4-7], xProjection [8-11], tempUp [12].
// A matrix arrives as its four columns.

uniform vec4 vs_uniforms_vec4[13];
uniform vec4 posFixup;

attribute vec4 vs_v0; // POSITION0
attribute vec4 vs_v1; // TEXCOORD0

varying vec4 vTexCoord0;

#define MUL(v, m) vec4(dot(v, vs_uniforms_vec4[m]), dot(v, vs_uniforms_vec4[m + 1]), dot(v, vs_uniforms_vec4[m + 2]), dot(v, vs_uniforms_vec4[m + 3]))

const float iconSize = 8.0;

void main()
{
    vec4 centre = MUL(MUL(vs_v0, 0), 4);
    vec3 up = normalize(vs_uniforms_vec4[12].xyz);
    vec3 side = normalize(cross(centre.xyz, up));
    vec4 corner = vec4(centre.xyz + side * (vs_v1.x - 0.5) * iconSize + up * (1.0 - vs_v1.y) * iconSize, 1.0);

    gl_Position = MUL(corner, 8);
    vTexCoord0 = vs_v1;

    gl_Position.y = gl_Position.y * posFixup.y;
    gl_Position.xy += posFixup.zw * gl_Position.ww;
    gl_Position.z = gl_Position.z * 2.0 - gl_Position.w;
}
