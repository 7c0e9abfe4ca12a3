// Shared page script: tables filled from JSON actions, forms posted in the background, partials loaded by URL.
(function () {
    function params(form) {
        var data = new URLSearchParams();
        if (form) new FormData(form).forEach(function (v, k) { data.append(k, v); });
        return data;
    }

    function show(message) {
        var box = document.getElementById('message');
        if (!box || !message) return;
        box.className = message.Type || '';
        box.textContent = (message.Msg || '') + (message.MsgWarning ? ' ' + message.MsgWarning : '');
    }

    // <table data-url="/X/List" data-form="filterFormId"><thead><tr><th data-name="Id">..</th>..</tr></thead><tbody></tbody></table>
    // posts the DataTables parameters (draw, start, length, order, columns[i][name]) and the form, renders "data".
    function fill(table) {
        var names = Array.prototype.map.call(table.querySelectorAll('thead th'), function (th) { return th.getAttribute('data-name'); });
        var form = table.getAttribute('data-form') ? document.getElementById(table.getAttribute('data-form')) : null;
        var data = params(form);
        var draw = (+table.getAttribute('data-draw') || 0) + 1;
        table.setAttribute('data-draw', draw);
        data.append('draw', draw);
        data.append('start', table.getAttribute('data-start') || '0');
        data.append('length', table.getAttribute('data-length') || '100');
        names.forEach(function (n, i) { data.append('columns[' + i + '][name]', n || ''); });
        if (table.getAttribute('data-order')) {
            data.append('order[0][column]', table.getAttribute('data-order'));
            data.append('order[0][dir]', table.getAttribute('data-dir') || 'desc');
        }
        return fetch(table.getAttribute('data-url'), { method: 'POST', body: data, credentials: 'same-origin' })
            .then(function (r) { return r.json(); })
            .then(function (json) {
                var body = table.querySelector('tbody');
                body.innerHTML = '';
                (json.data || json).forEach(function (row) {
                    var tr = document.createElement('tr');
                    names.forEach(function (n) {
                        var td = document.createElement('td');
                        var value = n ? n.split('.').reduce(function (o, k) { return o == null ? o : o[k]; }, row) : '';
                        if (typeof value === 'object' && value !== null) value = JSON.stringify(value);
                        if (typeof value === 'string' && value.indexOf('<a ') === 0) td.innerHTML = value; else td.textContent = value == null ? '' : value;
                        tr.appendChild(td);
                    });
                    body.appendChild(tr);
                });
                var total = table.querySelector('caption');
                if (total) total.textContent = json.recordsFiltered != null ? json.recordsFiltered + ' / ' + json.recordsTotal : '';
                return json;
            });
    }

    // <div data-load="/X/Partial" data-form="formId" data-field="table">: GET the URL (with the form) and show the
    // HTML it returns, or the named field of the JSON it returns.
    function load(box) {
        var form = box.getAttribute('data-form') ? document.getElementById(box.getAttribute('data-form')) : null;
        var url = box.getAttribute('data-load');
        var query = params(form).toString();
        return fetch(url + (query ? (url.indexOf('?') < 0 ? '?' : '&') + query : ''), { credentials: 'same-origin' })
            .then(function (r) { return r.text(); })
            .then(function (text) {
                var field = box.getAttribute('data-field');
                box.innerHTML = field ? JSON.parse(text)[field] : text;
            });
    }

    function refresh() {
        Array.prototype.forEach.call(document.querySelectorAll('table[data-url]'), fill);
        Array.prototype.forEach.call(document.querySelectorAll('[data-load]'), load);
    }

    // <form data-ajax="true">: posted in the background, its Message shown, then tables and partials refreshed.
    document.addEventListener('submit', function (e) {
        var form = e.target;
        if (form.getAttribute('data-ajax') !== 'true') {
            if (form.getAttribute('data-filter') === 'true') { e.preventDefault(); refresh(); }
            return;
        }
        e.preventDefault();
        fetch(form.getAttribute('action'), { method: 'POST', body: params(form), credentials: 'same-origin' })
            .then(function (r) { return r.text(); })
            .then(function (text) {
                try { show(JSON.parse(text)); } catch (x) { var box = document.getElementById('message'); if (box) box.textContent = text; }
                refresh();
            });
    });

    window.site = { fill: fill, load: load, refresh: refresh, show: show };
    document.addEventListener('DOMContentLoaded', refresh);
})();
