/*
 * Layout that renders the page body followed by a script that forwards clicks on command elements
 * to a hosting native app or to the parent window.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace Telbezo.Server.Shared;

public class NativePageLayout : LayoutComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddContent(0, Body);
        builder.AddMarkupContent(1, "\r\n\r\n");
        // One document-level listener also catches clicks on elements rendered later, and closest
        // finds the nearest ancestor carrying data-commandid. Its dataset is copied, and values
        // starting with [ or { are parsed as JSON, staying text if parsing fails. The result is
        // sent as type plus data, through invokeCSharpAction when it is defined and otherwise to
        // the parent window. Example: data-commandid="open" with data-ids="[1,2]" sends type open
        // and data holding commandid open and ids [1,2].
        builder.AddMarkupContent(2,
            "<script>\r\n" +
            "    (function() {\r\n" +
            "        function sendToHost(json) {\r\n" +
            "            if (typeof invokeCSharpAction !== 'undefined' && invokeCSharpAction != null) {\r\n" +
            "                invokeCSharpAction(json);\r\n" +
            "                return;\r\n" +
            "            }\r\n" +
            "            window.parent.postMessage(json);\r\n" +
            "        }\r\n" +
            "\r\n" +
            "        document.addEventListener('click', function(e) {\r\n" +
            "            const btn = e.target.closest('[data-commandid]');\r\n" +
            "            if (!btn) return;\r\n" +
            "            console.log(\"click\", btn, btn.id);\r\n" +
            "            let data = { ...btn.dataset };\r\n" +
            "            for (const key in data) {\r\n" +
            "                const v = data[key];\r\n" +
            "                if (v && (v[0] === '[' || v[0] === '{')) {\r\n" +
            "                    try { data[key] = JSON.parse(v); } catch { }\r\n" +
            "                }\r\n" +
            "            }\r\n" +
            "\r\n" +
            "            if (data.commandid) {\r\n" +
            "                sendToHost({\r\n" +
            "                    type: data.commandid,\r\n" +
            "                    data: data\r\n" +
            "                });\r\n" +
            "            }\r\n" +
            "        });\r\n" +
            "    })();\r\n" +
            "</script>");
    }
}
